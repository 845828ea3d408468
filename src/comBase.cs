/*
 * Frames, sends and receives packets on a serial port for the device classes derived from it.
 * createPacket wraps an address, command and arguments in a fixed header, a checksum and a 0x0A
 * terminator. readData, sendCommand and readRawData each open the port, write the frame, parse one
 * reply shape and close the port again. Replies are checked with the same checksum routine that
 * builds requests, counted from the fourth byte onward. The protected timeoutCount is shared by
 * readData and readRawData, which retry by recursion after a read timeout until the counter
 * reaches their limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Windows.Forms;

namespace WelvoRix
{
	class comBase
	{
		#region Variables
		/// <summary>
		/// Counts consecutive read timeouts; readData gives up when it reaches 3 and readRawData
		/// when it reaches 2, and each resets it to 0 when it gives up.
		/// </summary>
		protected int timeoutCount = 0;
		#endregion
		#region Functions

		protected byte calcCheckSum(List<byte> packet)
		{

			byte checkSum = 0x00;
			// The sum starts at index 3, leaving out 0xFF, 0xAA and the bus number. For address
			// 0x01 and command 0xD0: ~0x01 = 0xFE, ~0xD0 = 0x2F, and their sum 0x12D wraps to
			// 0x2D, plus one gives 0x2E.
			for (int i = 3; i < packet.Count; i++)
				checkSum += (byte)~packet[i];
			return (checkSum += 0x01); // One's compliment

		}
		protected static byte calcCheckSum(char[] buffer)
		{
			byte checkSum = 0x00;
			// On a complete frame this stops before the last two positions, where the checksum and
			// terminator sit, so it covers the same bytes as the list version.
			for (int i = 3; i < buffer.Length - 2; i++)
				checkSum += (byte)~(byte)buffer[i];
			return (checkSum += 0x01); //One's compliment

		}

		/// <summary>
		/// Bus 1, address 1, command 0xD0 and no arguments give FF AA 01 01 D0 2E 0A.
		/// </summary>
		protected List<byte> createPacket(byte busNum, byte address, byte command, char[] args)
		{

			// build packet to be sent
			List<byte> packet = new List<byte>();
			packet.Add(0xFF);
			packet.Add(0xAA); // Regular 8 Bit Command
			packet.Add(busNum);
			packet.Add(address);
			packet.Add(command);

			if (args != null)
			{
				foreach (char c in args)
					packet.Add((byte)c);
			}
			// The checksum runs to the end of the list, so it has to be computed and appended
			// before the terminator is added.
			packet.Add(calcCheckSum(packet));
			packet.Add((byte)0x0A);

			return packet;
		}
		protected char[] addLength(char[] args)
		{
			// Prepends the argument count as a char: eight characters become nine, with 8 first.
			char[] nargs = new char[args.Length + 1];
			for (int i = 0; i < args.Length; i++)
			{
				nargs[i + 1] = args[i];
			}
			nargs[0] = Convert.ToChar(args.Length);
			return nargs;
		}
		protected string readData(SerialPort sPort, List<byte> packet)
		{
			string toScreen = "";
			// Reached on the third recursive retry after three timeouts in a row, so a request
			// gets three attempts before this message.
			if (timeoutCount == 3)
			{
				timeoutCount = 0;
				return "Com Port timed out. Please check Com Port settings and try again.";

			}
			char[] buffer = new char[1];
			byte[] headerBytes = new byte[5];
			byte[] footerBytes = new byte[2];
			try
			{
				// An already open port returns at once without writing, so the caller must leave
				// it closed.
				if (sPort.IsOpen)
				{
					return "Still Open\n";
				}				
				sPort.ReadTimeout = 1000;
				sPort.Open();
				sPort.Write(packet.ToArray(), 0, packet.Count);
				for (int i = 0; i < 5; i++)
					headerBytes[i] = (byte)sPort.ReadByte();

				// The fifth header byte is the payload length, so a 0 there gives an empty payload
				// and leads straight to the two footer bytes.
				int count = headerBytes[4];
				buffer = new char[count];

				for (int i = 0; i < count; i++)
					buffer[i] = (char)sPort.ReadByte();
				for (int i = 0; i < 2; i++)
					footerBytes[i] = (byte)sPort.ReadByte();
        
        sPort.Close();

				// The request list is cleared only after every read has succeeded, so a timeout
				// retry below resends the original request; the list then holds the reply header
				// and payload for the checksum.
				packet.Clear();


				for (int i = 0; i < 5; i++)
					packet.Add(headerBytes[i]);
				for (int i = 0; i < count; i++)
					packet.Add((byte)buffer[i]);

				// Only the first footer byte is compared; the second is read and not checked.
				if (calcCheckSum(packet) == footerBytes[0])
					toScreen = new string(buffer);
				else
					toScreen = "Checksum Invalid.\n";


			}
			catch (TimeoutException te)
			{
				// The "Dont close" message returns an empty string without counting or closing the
				// port.
				if (te.Message == "Dont close")
					return "";
				timeoutCount++;
        Console.WriteLine(te.Message);
				sPort.Close();
				return readData(sPort, packet);
				
				
			}
			catch (Exception ex)
			{
				// Any other failure gives "Error.\n" and is logged to the console, with no retry.
				toScreen = "Error.\n";
        Console.WriteLine(ex.ToString());
			}
     
			return toScreen;
		}
		/// <summary>
		/// The first reply byte decides how much more is read: a bare acknowledgement, a checksum
		/// error, or a full frame starting with 0xFF.
		/// </summary>
		protected string sendCommand(SerialPort sPort, List<byte> packet)
		{
			string toScreen = "";
			try
			{
				if (sPort.IsOpen)
				{
          // Bytes still waiting to be written raise the "Dont close" timeout, which the handler
          // below turns into an empty string without closing the port; otherwise the open port is
          // closed so it can be reopened with this method's timeout.
          if (sPort.BytesToWrite > 0)
            throw new TimeoutException("Dont close");
					else
					sPort.Close();
				}
				
        sPort.ReadTimeout = 2000;
				sPort.Open();
				sPort.Write(packet.ToArray(), 0, packet.Count);
        char[] buffer;
        int count;
        byte retType = (byte)sPort.ReadByte();
          
        if (retType == 0xAA)
					toScreen = "OK\n";
				else if (retType == 0x55)
					toScreen = "Checksum Invalid.\n";
				else if (retType == 0xFF)
				{
          // After 0xFF three more bytes are read, and only the third chooses the reply format.
          byte[] buff = new byte[4];
          buff[0] = (byte)sPort.ReadByte();
          buff[1] = (byte)sPort.ReadByte();
          buff[2] = (byte)sPort.ReadByte();

          // This OK text ends with a '\0', which becomes part of the returned string.
          if (buff[2] == 0xAA)
						buffer = new char[] { 'O', 'K', '\n', '\0' };
					else if (buff[2] == 0x2D)
					{
            // Error on return message, or M1 pos/knob
						buff[2] = (byte)sPort.ReadByte();
            // After 0x2D a further sub-code byte is read; for 0xAA one port byte is read and
            // dropped before "OK".
            if(buff[2] == 0xAA)
						{
							byte port = (byte)sPort.ReadByte();
							buffer = new char[] { 'O', 'K', '\n', };
						}
							
						else if(buff[2] == 0xAC)
						{
							buffer = new char[] {'C','o', 'm','m','a','n','d', ' ', 'C', 'l', 'a', 'i', 'm', 'e', 'd', '.' , ' ', 'E', 'r', 'r', 'o', 'r', ' ', 'o', 'c', 'c', 'u', 'r', 'e', 'd', '.', ' ', 'C', 'o', 'u', 'l', 'd', ' ', 'n', 'o', 't', ' ', 'p', 'r', 'o', 'c', 'e', 's', 's', ' ', 'c', 'o', 'm', 'm', 'a', 'n', 'd', '.', '\n' };
						}
						else if (buff[2] == 0x86)
						{
							// Get Pos
							int busNum = sPort.ReadByte();
							// The first of the four bytes is read only to move past it. Knob 1, 2
							// and 3 map to Forward, Off and Reverse and any other value to Auto;
							// port 1 and 2 map to Forward and Reverse and any other value to Off.
							int position = sPort.ReadByte();
							int knob = sPort.ReadByte();
							int port = sPort.ReadByte();

							string bnStr = "Auto";
							if ( knob == 1)
								bnStr = "Forward";
							else if (knob == 2)
								bnStr = "Off";
							else if (knob == 3)
								bnStr = "Reverse";



							string onOff = "Off";
							if (port == 1)
								onOff = "Forward";
							else if (port == 2)
								onOff = "Reverse";



							{
								buffer = ("MX1: \n\tPosition" + position + "%\n\tKnob: " + bnStr + "\n\tState: " + onOff + "\n").ToCharArray();
							}
						}

            // Device Checking
            else if (buff[2] == 0x6A)
            {
              // A count byte is followed by one percentage byte per port; counts 6, 5, 4 and 2
              // list every port, and any other count shows only M1.
              int numberPorts = sPort.ReadByte();
              int[] portArr = new int[numberPorts];
              for (int i = 0; i < numberPorts; i++)
                portArr[i] = sPort.ReadByte();
              if(numberPorts == 6)
                buffer = ("M1: " + portArr[0] + "% M2: " + portArr[1] + "% M3: " + portArr[2] + "% M4: " + portArr[3] + "% M5: " + portArr[4] + "% M6: " + portArr[5] + "%").ToCharArray();
              else if (numberPorts == 5)
                buffer = ("M1: " + portArr[0] + "% M2: " + portArr[1] + "% M3: " + portArr[2] + "% M4: " + portArr[3] + "% M5: " + portArr[4] + "%").ToCharArray();
              else if (numberPorts == 4)
                buffer = ("M1: " + portArr[0] + "% M2: " + portArr[1] + "% M3: " + portArr[2] + "% M4: " + portArr[3] + "%").ToCharArray();
              else if (numberPorts == 2)
                buffer = ("M1: " + portArr[0] + "% M2: " + portArr[1] + "%").ToCharArray();
              else
                buffer = ("M1: " + portArr[0] + "%").ToCharArray();

            }
            // Lifespan values
            else if (buff[2] == 0x57)
            {
              // The length byte divided by 4 gives the number of big-endian 32-bit values, and the
              // display starts at entry 1. Length 12 gives three values, with entries 1 and 2
              // shown as Forward and Reverse; two values show Relay 1, five show Relays 1 to 4,
              // and other counts print entries 1 to 8.
              int numberRelays = sPort.ReadByte() / 4;
              int[] retRelays = new int[numberRelays];
              for (int i = 0; i < numberRelays; i++)
                retRelays[i] = (sPort.ReadByte() << 24) | (sPort.ReadByte() << 16) | (sPort.ReadByte() << 8) | (sPort.ReadByte());
              if(numberRelays == 3)
              {
                buffer = ("Forward: " + retRelays[1] + "\nReverse: " + retRelays[2] + "\n").ToCharArray();
              }
              else if(numberRelays == 2)
              {
                buffer = ("Relay 1: " + retRelays[1] + "\n").ToCharArray();

              }
              else if(numberRelays == 5)
              {
                buffer = ("Relay 1: " + retRelays[1] + "\nRelay 2: " + retRelays[2] + "\nRelay 3: " + retRelays[3] + "\nRelay 4: " + retRelays[4] + "\n").ToCharArray();
              }
              else
              {
                buffer = ("Relay 1: " + retRelays[1] + "\nRelay 2: " + retRelays[2] + "\nRelay 3: " + retRelays[3] + "\nRelay 4: " + retRelays[4] + "\nRelay 5: " + retRelays[5] + "\nRelay 6: " + retRelays[6] + "\nRelay 7: " + retRelays[7] + "\nRelay 8: " + retRelays[8] + "\n").ToCharArray();
              }
            }
            // GET_MOTOR_STATUS
            else if(buff[2] == 0x58)
            {
              // Motor values are shown from entry 0; counts 1, 2, 4 and 5 have their own layouts,
              // and any other count prints six motors.
              int numberMotors = sPort.ReadByte() / 4;
              int[] retMotors = new int[numberMotors];
              for (int i = 0; i < numberMotors; i++)
                retMotors[i] = (sPort.ReadByte() << 24) | (sPort.ReadByte() << 16) | (sPort.ReadByte() << 8) | (sPort.ReadByte());
              if(numberMotors == 1)
              {
                buffer = ("Motor: " + retMotors[0] + "\n").ToCharArray();
              }
              else if(numberMotors == 2)
              {
                buffer = ("Motor 1: " + retMotors[0] + "\nMotor 2: " + retMotors[1]).ToCharArray();
              }
              else if(numberMotors == 4)
              {
                buffer = ("Motor 1: " + retMotors[0] + "\nMotor 2: " + retMotors[1] + "\nMotor 3: " + retMotors[2] + "\nMotor 4: " + retMotors[3]).ToCharArray();
              }
              else if(numberMotors == 5)
              {
                buffer = ("Motor 1: " + retMotors[0] + "\nMotor 2: " + retMotors[1] + "\nMotor 3: " + retMotors[2] + "\nMotor 4: " + retMotors[3] + "\nMotor 5: " + retMotors[4]).ToCharArray();
              }
              else
              {
                buffer = ("Motor 1: " + retMotors[0] + "\nMotor 2: " + retMotors[1] + "\nMotor 3: " + retMotors[2] + "\nMotor 4: " + retMotors[3] + "\nMotor 5: " + retMotors[4] + "\nMotor 6: " + retMotors[5]).ToCharArray();
              }

            }
						// Return relay states
						else
            {
							// Each "Rn: OFF " segment is 8 characters long, so positions 5+8k and
							// 6+8k are the "FF" of relay k+1; a set state bit rewrites them to "N
							// ", which reads "ON ". State 0x05 turns on R1 and R3. Sub-code 0x18
							// uses the four-relay template and 0x19 the one-relay template.
							buffer = ("R1: OFF R2: OFF R3: OFF R4: OFF R5: OFF R6: OFF R7: OFF R8: OFF ").ToCharArray();
              if (buff[2] == 0x18) // 4 relay values
                buffer = ("R1: OFF R2: OFF R3: OFF R4: OFF ").ToCharArray();
              else if ((buff[2] == 0x19))
                buffer = ("R1: OFF ").ToCharArray();


              // The length byte is read only to reach the state byte that follows it, whose bits
              // are tested from bit 0 upward.
              byte length = (byte)sPort.ReadByte();
              int retState = sPort.ReadByte();
              int cntr = 0;

              for (int i = 1; i < 256; i<<=1)
              {
                if((i&retState) > 0)
                {
                  buffer[5 + (cntr*8)] = 'N';
                  buffer[6+ (cntr*8)] = ' ';
                }
                cntr++;

              }
            }
				}
				else
				{
					// Any other sub-code carries a count byte and then that many characters,
					// returned as text.
					count = (byte)sPort.ReadByte();
          buffer = new char[count];

          for (int i = 0; i < count; i++)
          {
            buffer[i] = (char)sPort.ReadByte();
          }
        }

        byte[] footerBytes = new byte[2];

        // The two footer bytes are read to empty the frame, but no checksum is checked here.
        for (int i = 0; i < 2; i++)
            footerBytes[i] = (byte)sPort.ReadByte();
				
				toScreen = new string(buffer);
				

			}
				
				else
					toScreen = Convert.ToString(retType);
		
					// Reached on every path without an exception; an unknown first byte is
					// returned as its decimal value, so 0x10 gives "16".
					sPort.Close();
			}
			catch (TimeoutException te)
			{
        if (te.Message == "Dont close")
          return "";
				// Unlike readData, a timeout here is not retried and only returns this message.
				toScreen = "Com Port has timed out. Please check Com Port Settings and try again.\n";
				Console.WriteLine(te.ToString());
				sPort.Close();
				return toScreen;

			}
			catch (Exception ex)
			{
        // Other failures are logged, and whatever toScreen held is returned, which is "" if
        // nothing was decoded before the failure.
        Console.WriteLine(ex.ToString());
				sPort.Close();
			}

      return toScreen;
		}

    /// <summary>
    /// Reads a reply with an 8-byte header whose last four bytes give the payload length. It
    /// returns the payload, or null on a checksum mismatch, when retries run out, or on any other
    /// exception.
    /// </summary>
    protected byte[] readRawData(SerialPort sPort, List<byte> packet)
    {
      if (timeoutCount == 2)
      {
        timeoutCount = 0;
        return null;
      }
      byte[] dataBytes;
      try
      {
        // Unlike readData, an already open port is closed and reopened rather than refused.
        if (sPort.IsOpen)
          sPort.Close();
        sPort.ReadTimeout = 4000;
        sPort.Open();
				for (int i = 0; i < packet.Count; i++)
					sPort.Write(packet.ToArray(), i, 1);
        byte[] headerBytes = new byte[8];
        for (int i = 0; i < 8; i++)
          headerBytes[i] = (byte)sPort.ReadByte();

        // Header bytes 4 to 7 form a big-endian count, so 00 00 01 00 means 256 data bytes.
        uint dataCount = (uint)((headerBytes[4] << 24 & 0xFF000000) | (headerBytes[5] << 16 & 0x00FF0000) | (headerBytes[6] << 8 & 0x0000FF00) | (headerBytes[7] & 0x000000FF));
        dataBytes = new byte[dataCount];
        for(int i = 0; i < dataCount; i++)
          dataBytes[i] = (byte)sPort.ReadByte();
        byte[] footerBytes = new byte[2];
        for (int i = 0; i < 2; i++)
          footerBytes[i] = (byte)sPort.ReadByte();
        sPort.Close();

        // As in readData, the request is replaced by the reply header and data only after every
        // read has succeeded, so a retry resends the request.
        packet.Clear();


        for (int i = 0; i < 8; i++)
          packet.Add(headerBytes[i]);
        for (int i = 0; i < dataCount; i++)
          packet.Add(dataBytes[i]);

				byte calcedSum = calcCheckSum(packet);
				// On a mismatch the payload is dropped and the input buffer discarded.
				if (calcedSum != footerBytes[0])
        {
					dataBytes = null;
          sPort.DiscardInBuffer();
        }
      }
      catch(TimeoutException toe)
      {
        // The first timeout sets the counter to 1 and retries; a second sets it to 2, and the next
        // call returns null, so a request gets two read attempts.
        timeoutCount++;
        Console.WriteLine(toe);
        dataBytes = readRawData(sPort, packet);
      }
      catch (Exception e)
      {
        dataBytes = null;
        Console.WriteLine(e);
      }
      // Every path that reaches here leaves the port's read timeout at 3000 ms, not the 4000 ms
      // used during the read.
      sPort.ReadTimeout = 3000;
      return dataBytes;
    }
		#endregion
	}
}
