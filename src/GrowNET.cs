/*
 * Builds request frames for a bus device and hands them to the serial helpers inherited from
 * comBase, returning the text those helpers produce for display. Each public method takes the
 * port, a bus number and a device address, packs its arguments into a char array, and calls
 * createPacket with a one-byte command code. Queries whose reply is a length-prefixed payload go
 * through readData, commands answered by an acknowledgement or a coded reply go through
 * sendCommand, and readLog uses readRawData for a long binary reply. The class keeps no state of
 * its own beyond what comBase holds, and the helpers open and close the port on each call.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace WelvoRix
{
	/// <summary>
	/// Derives from comBase to reuse its framing, checksum and port handling; no method here
	/// touches the port directly.
	/// </summary>
	class GrowNET : comBase
	{
		#region Variables
		Functions function = new Functions();
		#endregion
		#region Methods
        /// <summary>
        /// createPacket skips a null argument array, so the frame is only header, bus, address,
        /// command 0xD0, checksum and terminator, and readData returns the reply payload as text.
        /// </summary>
        public string readSensors(SerialPort comPort, byte busNum, byte address)
        {
            char[] c = null;
            return readData(comPort, createPacket(busNum, address, 0xD0, c));
        }

		public string writeDOM(SerialPort comPort, byte busNum, byte address, string arg)
		{
			char[] c = arg.ToCharArray();

			// Length is checked in characters, so "DDMMYYYY" passes while a 6-character date is
			// refused with a dialog and an empty string before any byte is sent.
			if (c.Length != 8)
			{
				MessageBox.Show("Please enter an 8 character Date of Manufacture.\nDDMMYYYY\n", "Syntax Error", MessageBoxButtons.OK);
				return "";
			}
			return sendCommand(comPort, createPacket(busNum, address, 0xCD, c));
		}

		public string readDOM(SerialPort comPort, byte busNum, byte address)
		{
			char[] c = null;
			return readData(comPort, createPacket(busNum, address, 0xDF, c));
		}

		public string writeSN(SerialPort comPort, byte busNum, byte address, string arg)
		{
			char[] c = arg.ToCharArray();
			if (c.Length != 8)
			{
				MessageBox.Show("Please enter an 8 character serial number.\nYYMM####\n", "Syntax Error", MessageBoxButtons.OK);
				return "";
			}
			// Unlike the other write methods, the serial number gets a length byte in front via
			// addLength, so the device receives 0x08 followed by the eight characters.
			return sendCommand(comPort, createPacket(busNum, address, 0xFE, addLength(c)));
		}

		public string readSN(SerialPort comPort, byte busNum, byte address)
		{
			char[] c = null;
			return readData(comPort, createPacket(busNum, address, 0xFD, c));
		}

		public string writeFW(SerialPort comPort, byte busNum, byte address, string arg)
		{
			char[] c = arg.ToCharArray();
			// The dots count toward the eight characters, so "01.02.03" is accepted and sent as
			// is.
			if (c.Length != 8)
			{
				MessageBox.Show("Please enter an 8 character Firmware number.\nXX.XX.XX\n", "Syntax Error", MessageBoxButtons.OK);
				return "";
			}
			return sendCommand(comPort, createPacket(busNum, address, 0xCB, c));
		}

		public string readFW(SerialPort comPort, byte busNum, byte address)
		{
			char[] c = null;
			return readData(comPort, createPacket(busNum, address, 0xFA, c));
		}

		public string writeHW(SerialPort comPort, byte busNum, byte address, string arg)
		{
			char[] c = arg.ToCharArray();

			// The hardware revision must be exactly one character; an empty string or "AB" is
			// refused before sending.
			if (c.Length != 1)
			{
				MessageBox.Show("Please enter a revision letter.", "Syntax Error", MessageBoxButtons.OK);
				return "";
			}
			return sendCommand(comPort, createPacket(busNum, address, 0xCC, c));
		}

		public string readHW(SerialPort comPort, byte busNum, byte address)
		{
			char[] c = null;
			return readData(comPort, createPacket(busNum, address, 0xDE, c));				
		}

		public string readStatus(SerialPort comPort, byte busNum, byte address)
		{
			// The status query carries one argument byte, the character 'V'.
			char[] c = {'V'};
			return readData(comPort, createPacket(busNum, address, 0xC9, c));
		}

		public string readLog(SerialPort comPort, byte busNum, byte address, string deviceType)
		{
			char[] c = { Convert.ToChar(Convert.ToByte(0x00)), Convert.ToChar(Convert.ToByte(0x03)), Convert.ToChar(Convert.ToByte(0xFD)), Convert.ToChar(Convert.ToByte(0x00)) };
			byte[] data;
			// The log reply can be long, so it goes through readRawData, which reads a four-byte
			// length and uses a longer read timeout than readData.
			data = readRawData(comPort, createPacket(busNum, address, 0xD1, c));
			// Null comes back on a checksum mismatch, after the timeout retries run out, or on any
			// other exception inside readRawData; the byte count line is added only on success.
			if(data != null)
			{
				string returnString = "Number of Bytes received: " + data.Length + "\n";
				returnString += Functions.formatData(data, deviceType);
				return returnString;
			}
			else
				return "No bytes were received.\n";
		}
		public string syncClock(SerialPort comPort, byte busNum, byte address)
		{
			// Each clock field is turned into its decimal string and parsed back by
			// Convert.ToByte, giving the same number as one byte; a value above 255 would throw,
			// so the year is split into a high byte followed by a low byte.
			char[] c = { Convert.ToChar(Convert.ToByte(0x05)), Convert.ToChar(Convert.ToByte(DateTime.Now.Month.ToString())), Convert.ToChar(Convert.ToByte(DateTime.Now.Day.ToString())), Convert.ToChar(Convert.ToByte(DateTime.Now.Hour.ToString())), Convert.ToChar(Convert.ToByte(DateTime.Now.Minute.ToString())), Convert.ToChar(Convert.ToByte(DateTime.Now.Second.ToString())), Convert.ToChar(Convert.ToByte((DateTime.Now.Year >> 8).ToString())), Convert.ToChar(Convert.ToByte((DateTime.Now.Year & 0xFF).ToString())) };
			return sendCommand(comPort, createPacket(busNum, address, 0xCF, c));
		}
		public string setBoardType(SerialPort comPort, byte busNum, byte address, int boardType)
		{
			// Only the low eight bits of boardType reach the wire, because createPacket casts
			// every char to byte.
			char[] c = { (char) boardType };
			return sendCommand(comPort, createPacket(busNum, address, 0xC6, c));
		}
		public string eraseNVRAM(SerialPort comPort, byte busNum, byte address)
		{
			// Both erase commands send the same two fixed character arguments, each cut to its low
			// byte by createPacket.
			char[] c = { '¨', 'Ç' };
			return sendCommand(comPort, createPacket(busNum, address, 0xC7, c));
		}
		public string eraseOffsets(SerialPort comPort, byte busNum, byte address)
		{
			char[] c = {'¨', 'Ç'};
			return sendCommand(comPort, createPacket(busNum, address, 0xC5, c));
		}
		/// <summary>
		/// The offset is sent big-endian in two bytes: 300 becomes 0x01, 0x2C, followed by the
		/// sensor port and calibration type bytes.
		/// </summary>
		public string setOffset(SerialPort comPort, byte busNum, byte address, int sensor, int offset, int calibrationType)
		{
			// Offset MSB, Offset LSB, Sensor Port, Calibration Type
			char[] c = { (char)(offset >> 8), (char)(offset & 0x00FF), (char)sensor, (char)calibrationType };
			return sendCommand(comPort, createPacket(busNum, address, 0xC4, c));
		}

		public string commissionBoard(SerialPort comPort, byte busNum, byte address, char comBus, char comID)
		{
			// comBus and comID are forwarded unchanged as the two argument bytes.
			char[] c = { comBus, comID };
			return sendCommand(comPort, createPacket(busNum, address, 0xCE, c));
		}

		/// <summary>
		/// Every sub-command sent under 0xD2 in this class starts with a byte equal to the number
		/// of bytes after it; here 0x06 covers 0x37, direction, motor, two duration bytes and pwm.
		/// Duration goes high byte first, so 1000 gives 0x03, 0xE8.
		/// </summary>
		public string pumpPWM(SerialPort comPort, byte busNum, byte address, int direction, int motor, int duration, int pwm)
		{
			// DA, 37, FWD/REV, M1, 2 byte duration, PWM Percentage
			char[] c = {Convert.ToChar(0x06), Convert.ToChar(0x37), Convert.ToChar(direction), Convert.ToChar(motor), Convert.ToChar(((duration >> 8) & 0xFF)), Convert.ToChar(duration & 0xFF), Convert.ToChar(pwm)  };
			return sendCommand(comPort, createPacket(busNum, address, 0xD2, c));
		}
		public string pumpContinuous(SerialPort comPort, byte busNum, byte address, int direction, int motor)
		{
			// DA, 33|34, Motor
			char[] c = new char[3];
			c[0] = (char)0x02;
			// The count 0x02 covers the direction byte and the motor; direction 1 sends '3' (0x33)
			// and any other value sends '4' (0x34).
			if (direction == 1)
			{
				c[1] = '3';
			}
			else
			{
				 c[1] = '4';
			}
			c[2] = (char)motor;
			return sendCommand(comPort, createPacket(busNum, address, 0xD2, c));
		}
		public string pumpStop(SerialPort comPort, byte busNum, byte address)
		{
			// 01, 53
			char[] c = { (char)0x01, (char)0x53 };
			return sendCommand(comPort, createPacket(busNum, address, 0xD2, c));
		}
		/// <summary>
		/// The on and off times are each sent high byte first, so only their low 16 bits reach the
		/// device.
		/// </summary>
		public string relayCmd(SerialPort comPort, byte busNum, byte address, int relay, int onTime, int offTime)
		{
			// 06, 70, R#, high on, low on, high off, low off
			char[] c = { (char)0x06, (char)0x70, (char)relay, (char)(byte)(onTime >> 8), (char)(byte)(onTime), (char)(byte)(offTime >> 8), (char)(byte)(offTime) };
			return sendCommand(comPort, createPacket(busNum, address, 0xD2, c));
		}
		public string relaySettings(SerialPort comPort, byte busNum, byte address)
		{
			// 01, 71
			char[] c = { (char)0x01, (char)0x71 };
			return sendCommand(comPort, createPacket(busNum, address, 0xD2, c));
		}
		/// <summary>
		/// Only the low 16 bits of time are sent, high byte first, after the count 0x03 and
		/// sub-code 0x40.
		/// </summary>
		public string functionTimeout(SerialPort comPort, byte busNum, byte address, int time)
		{
			// 03, 40, high time, low time
			char[] c = { (char)0x03, (char)0x40, (char)(byte)(time >> 8), (char)(byte)(time) };
			return sendCommand(comPort, createPacket(busNum, address, 0xD2, c));
		}
		public string resumeAutoAdj(SerialPort comPort, byte busNum, byte address)
		{
			// 01, 72
			char[] c = { (char)0x01, (char)0x72 };
			return sendCommand(comPort, createPacket(busNum, address, 0xD2, c));
		}
		/// <summary>
		/// The count 0x05 covers the sub-code, relay number, on/off flag and two time bytes.
		/// </summary>
		public string relayTime(SerialPort comPort, byte busNum, byte address, int relayNum, int onOff, int time)
		{
			// 05, 77, R#, 0N/OFF, HighBYTE, LOWBYTE
			char[] c = { (char)0x05, (char)0x77, (char)relayNum, (char)onOff, (char)(byte)(time >> 8), (char)(byte)(time) };
			return sendCommand(comPort, createPacket(busNum, address, 0xD2, c));
		}
		/// <summary>
		/// Shares sub-code 0x37 with pumpPWM, but with a count of 4 and no motor or PWM bytes.
		/// </summary>
		public string mx1AllInOne(SerialPort comPort, byte busNum, byte address, int fwRev, int time)
		{
			// DA, 37, FWDREV, high time, low time
			char[] c = { (char)0x04, (char)0x37, (char)fwRev, (char)(byte)(time >> 8), (char)(byte)(time) };
			return sendCommand(comPort, createPacket(busNum, address, 0xD2, c));
		}
		public string mx1SetTravelTime(SerialPort comPort, byte busNum, byte address, int time)
		{
			// DA, 84, 00, high time, low time
			char[] c = { (char)0x04, (char)0x84, (char)0x00, (char)(byte)(time >> 8), (char)(byte)(time) };
			return sendCommand(comPort, createPacket(busNum, address, 0xD2, c));
		}
		/// <summary>
		/// The cast to byte keeps the low eight bits, so a percent of 300 would arrive as 44; no
		/// range check is made.
		/// </summary>
		public string mx1SetPercent(SerialPort comPort, byte busNum, byte address, int percent)
		{
			// DA, 87, Percentage
			char[] c = { (char)0x02, (char)0x87, (char)(byte)percent };
			return sendCommand(comPort, createPacket(busNum, address, 0xD2, c));
		}
		public string mx1Move(SerialPort comPort, byte busNum, byte address, int percent)
		{
			// DA, 88, Percentage
			char[] c = { (char)0x02, (char)0x88, (char)(byte)percent };
			return sendCommand(comPort, createPacket(busNum, address, 0xD2, c));
		}

		/// <summary>
		/// Sub-code 0x86 is also the reply code that sendCommand decodes into position, knob and
		/// state text.
		/// </summary>
		public string mx1GetPos(SerialPort comPort, byte busNum, byte address)
		{
			// DA, 86
			char[] c = { (char)0x01, (char)0x86 };
			return sendCommand(comPort, createPacket(busNum, address, 0xD2, c));
		}

		/// <summary>
		/// The 0x6A reply is decoded by sendCommand into a percentage per port.
		/// </summary>
		public string pumpSettings(SerialPort comPort, byte busNum, byte address)
		{
			// DA, 6A
			char[] c = { (char)0x01, (char)0x6A };
			return sendCommand(comPort, createPacket(busNum, address, 0xD2, c));
		}
    /// <summary>
    /// The 0x57 reply is decoded by sendCommand into 32-bit lifespan counters.
    /// </summary>
    public string getLifespan(SerialPort comPort, byte busNum, byte address)
    {
      char[] c = {(char)0x01, (char)0x57};
      return sendCommand(comPort, createPacket(busNum, address, 0xD2, c));
    }


    /// <summary>
    /// A single byte: 1 for half duplex, 0 otherwise.
    /// </summary>
    public string setDuplex(SerialPort comPort, byte busNum, byte address, bool halfDuplex)
		{
			// 00|01
			char[] c = {halfDuplex ? (char)0x01 : (char)0x00};
			return sendCommand(comPort, createPacket(busNum, address, 0xC2, c));
		}
		/// <summary>
		/// The baud rate goes out big-endian in four bytes, so 115200 (0x0001C200) is sent as 00 01
		/// C2 00, then the format byte.
		/// </summary>
		public string setUartConfig(SerialPort comPort, byte busNum, byte address, uint baud, byte format)
		{
			// Baud3, Baud2, Baud1, Baud0, UART Format
			char[] c = { (char) (byte) (baud >> 24), (char) (byte) (baud >> 16), (char) (byte) (baud >> 8), (char) (byte) (baud), (char) format };
			return sendCommand(comPort, createPacket(busNum, address, 0xC3, c));
		}
		public string setMiniMaster(SerialPort comPort, byte busNum, byte address, bool miniMaster)
		{
			// 00|01
			char[] c = { miniMaster ? (char)0x01 : (char)0x00 };
			return sendCommand(comPort, createPacket(busNum, address, 0xC1, c));
		}
		/// <summary>
		/// Only the low eight bits of type are sent.
		/// </summary>
		public string convertUnit(SerialPort comPort, byte busNum, byte address, int type)
		{
			char[] c = {(char) type };
			return sendCommand(comPort, createPacket(busNum, address, 0xC8, c));
		}

		/// <summary>
		/// The bytes from toCharArr go out in order, each cut to a byte by createPacket.
		/// </summary>
		public string writeSlaveValue(SerialPort comPort, byte busNum, byte address, Accessory slave)
		{
			char[] c = slave.toCharArr();
			return sendCommand(comPort, createPacket(busNum, address, 0xD3, c));
		}

		/// <summary>
		/// Each interval string is parsed as a decimal number from 0 to 255 into one byte, so {"5",
		/// "30"} becomes 0x05, 0x1E; text that is not a number or is above 255 throws from
		/// Convert.ToByte before anything is sent.
		/// </summary>
		public string writeIntervals(SerialPort comPort, byte busNum, byte address, string [] intervals)
		{
			char[] c = new char[intervals.Length];
			for (int i = 0; i < intervals.Length; i++)
			{
				c[i] = (char) Convert.ToByte(intervals[i]);
			}
			return sendCommand(comPort, createPacket(busNum, address, 0xCA, c));
		}
		#endregion
	}
}
