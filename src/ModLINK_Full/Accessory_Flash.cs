/*
 * Reads a text settings file for one accessory kind (relay board, MX1, or doser), parses its
 * key:value lines into fixed arrays, and packs those values into a char array with one byte value
 * per char. The Accessory constructor uses the file's first line to pick the kind and its channel
 * count, then passes every later line to that kind's read method after normalizing it (comment
 * removed, blanks stripped, upper-cased). Accessory.toCharArr then returns the chosen object's
 * serialization, which starts with a kind tag: 0 for relays, 1 for MX1, 2 for doser. Multi-byte
 * numbers are written high byte first.
 */
using System;
using System.IO;

namespace WelvoRix
{
    /// <summary>
    /// Holds settings for up to NUMRELAYS relays. numRelays must be set before read is called,
    /// because read ignores any index at or above it and toCharArr serializes exactly that many
    /// relays.
    /// </summary>
    class Relay
    {
        /// <summary>
        /// Capacity of every per-relay array, so numRelays must not exceed this or toCharArr
        /// indexes past the arrays.
        /// </summary>
        private const int NUMRELAYS = 9;
        private int relayCount = 0;
        public int numRelays
        {
            get { return relayCount; }
            set { relayCount = value; }
        }
        private ushort[] dayPoint = new ushort[NUMRELAYS];
        private ushort[] nightPoint = new ushort[NUMRELAYS];
        private ushort[] deadband = new ushort[NUMRELAYS];
        private ushort[] onTime = new ushort[NUMRELAYS];
        private ushort[] offTime = new ushort[NUMRELAYS];
        private byte[] mode = new byte[NUMRELAYS];
        private byte[] type = new byte[NUMRELAYS];
        /// <summary>
        /// Five bytes per relay; parseTime only ever fills columns 2 to 4, so columns 0 and 1 stay
        /// zero but are still serialized.
        /// </summary>
        private byte[,] on24Time = new byte[NUMRELAYS, 5];
        private byte[,] off24Time = new byte[NUMRELAYS, 5];
        /// <summary>
        /// Packs 22 bytes per relay: five ushorts as 10 big-endian bytes, then mode, type, five
        /// on-time bytes and five off-time bytes. Two header chars are added in front, so numRelays
        /// = 2 gives 44 data bytes and a 46-char result.
        /// </summary>
        public char[] toCharArr()
        {
            byte[] byteArr = new byte[numRelays * 22];
            int i;
            for (i = 0; i < numRelays; i++)
            {
                // High byte first, so a dayPoint of 1234 (0x04D2) is stored as 0x04 then 0xD2.
                byteArr[0 + 22 * i] = (byte)(dayPoint[i] >> 8);
                byteArr[1 + 22 * i] = (byte)dayPoint[i];
                byteArr[2 + 22 * i] = (byte)(nightPoint[i] >> 8);
                byteArr[3 + 22 * i] = (byte)nightPoint[i];
                byteArr[4 + 22 * i] = (byte)(deadband[i] >> 8);
                byteArr[5 + 22 * i] = (byte)deadband[i];
                byteArr[6 + 22 * i] = (byte)(onTime[i] >> 8);
                byteArr[7 + 22 * i] = (byte)onTime[i];
                byteArr[8 + 22 * i] = (byte)(offTime[i] >> 8);
                byteArr[9 + 22 * i] = (byte)offTime[i];
                byteArr[10 + 22 * i] = mode[i];
                byteArr[11 + 22 * i] = type[i];
                // BlockCopy works in bytes, and a byte[,] is laid out row by row, so offset i * 5
                // is exactly row i of the five-column table.
                System.Buffer.BlockCopy(on24Time, i * 5, byteArr, 12 + 22 * i, 5);
                System.Buffer.BlockCopy(off24Time, i * 5, byteArr, 17 + 22 * i, 5);
            }
            // Header: char 0 is the relay kind tag, char 1 the relay count; each following char
            // carries one byte value from 0 to 255.
            char[] ret = new char[numRelays * 22 + 2];
            ret[0] = (char)0;
            ret[1] = (char)numRelays;
            for (i = 2; i < numRelays * 22 + 2; i++)
            {
                ret[i] = (char)byteArr[i - 2];
            }
            return ret;
        }
        /// <summary>
        /// Returns the text between the first and second colon as a byte, or 0 when the line has no
        /// colon. For "X:5" the result is 5; non-numeric text throws FormatException and values
        /// over 255 throw OverflowException, which the Accessory constructor catches.
        /// </summary>
        private byte parseByte(string line)
        {
            string[] data;
            data = line.Split(':');
            if (data.Length < 2) return 0;
            return Convert.ToByte(data[1]);
        }
        private ushort parseUShort(string line)
        {
            string[] data;
            data = line.Split(':');
            if (data.Length < 2) return 0;
            return Convert.ToUInt16(data[1]);
        }
        private int parseInt(string line)
        {
            string[] data;
            data = line.Split(':');
            if (data.Length < 2) return 0;
            return Convert.ToInt32(data[1]);
        }
        /// <summary>
        /// Fills columns 2 to 4 of row idx from the second, third and fourth colon-separated
        /// fields. For "24ONTIME[0]:6:30:15" the row gets 6, 30 and 15; if fields are missing, the
        /// remaining columns keep their previous values.
        /// </summary>
        private void parseTime(string line, byte[,] time, int idx)
        {
            string[] data;
            data = line.Split(':');
            if (data.Length < 2) return;
            time[idx, 2] = Convert.ToByte(data[1]);
            if (data.Length < 3) return;
            time[idx, 3] = Convert.ToByte(data[2]);
            if (data.Length < 4) return;
            time[idx, 4] = Convert.ToByte(data[3]);
        }
        /// <summary>
        /// Routes one normalized line by keyword to the relay it names. Only the single character
        /// after '[' is read as the index, so "[12]" selects relay 1; a non-digit there throws, and
        /// lines without '[' are ignored.
        /// </summary>
        public void read(string line)
        {
            if (line.IndexOf('[') == -1)
            {
                return;
            }
            ushort idx = Convert.ToUInt16(Convert.ToString(line[line.IndexOf('[') + 1]));
            if (idx >= numRelays)
            {
                return;
            }
            if (line.Contains("DAYSETPOINT"))
            {
                dayPoint[idx] = parseUShort(line);
            }
            else if (line.Contains("NIGHTSETPOINT"))
            {
                nightPoint[idx] = parseUShort(line);
            }
            else if (line.Contains("DEADBAND"))
            {
                deadband[idx] = parseUShort(line);
            }
            else if (line.Contains("CYCLEONTIME"))
            {
                onTime[idx] = parseUShort(line);
            }
            else if (line.Contains("CYCLEOFFTIME"))
            {
                offTime[idx] = parseUShort(line);
            }
            else if (line.Contains("MODE"))
            {
                // Mode words map to fixed codes (COOL, DEHUMIDIFY, EXHAUST give 1; HIGHTEMP gives
                // 2; HEATING, HUMIDIFY, INJECT give 0); any other value is taken as a number after
                // the colon.
                if (line.Contains("COOL") || line.Contains("DEHUMIDIFY") || line.Contains("EXHAUST"))
                {
                    mode[idx] = 1;
                }
                else if (line.Contains("HIGHTEMP"))
                {
                    mode[idx] = 2;
                }
                else if (line.Contains("HEATING") || line.Contains("HUMIDIFY") || line.Contains("INJECT"))
                {
                    mode[idx] = 0;
                }
                else
                    mode[idx] = parseByte(line);
            }
            else if (line.Contains("TYPE"))
            {
                // Type words map to codes 0 to 3, checked in this order; an unmatched value falls
                // back to the numeric form.
                if (line.Contains("NONE"))
                {
                    type[idx] = 0;
                }
                else if (line.Contains("TEMP"))
                {
                    type[idx] = 1;
                }
                else if (line.Contains("RH"))
                {
                    type[idx] = 2;
                }
                else if (line.Contains("CO2"))
                {
                    type[idx] = 3;
                }
                else
                    type[idx] = parseByte(line);
            }
            else if (line.Contains("24ONTIME"))
            {
                parseTime(line, on24Time, idx);
            }
            else if (line.Contains("24OFFTIME"))
            {
                parseTime(line, off24Time, idx);
            }
        }
    }

    /// <summary>
    /// Holds one MX1 setup: two indexed entries of day, night, deadband, position and a five-byte
    /// time, plus single values. Its serialized size is fixed and does not depend on a count.
    /// </summary>
    class MX1
    {
        byte maxSpeed = 0;
        int[] day = new int[2];
        int[] night = new int[2];
        int[] deadband = new int[2];
        int[] position = new int[2];
        byte[,] time = new byte[2, 5];
        byte maxPosition = 0;
        byte rainMaxPosition = 0;
        short angleA = 0;
        short angleB = 0;
        short travelTime = 0;
        short changeDelay = 0;
        short weatherHold = 0;
        uint mx1Position = 0;
        /// <summary>
        /// Lays out 59 bytes: maxSpeed at 0, two 21-byte entries at 1 and 22 (four big-endian ints,
        /// then five time bytes), then the single values from 43 to 58. Tag 1 is prefixed, giving
        /// 60 chars.
        /// </summary>
        public char[] toCharArr()
        {
            byte[] byteArr = new byte[59];
            byteArr[0] = maxSpeed;
            for (int i = 0; i < 2; i++)
            {
                // Each int takes four bytes, highest first, so 0x01020304 becomes 1, 2, 3, 4.
                byteArr[1 + 21 * i] = (byte)(day[i] >> 24);
                byteArr[2 + 21 * i] = (byte)(day[i] >> 16);
                byteArr[3 + 21 * i] = (byte)(day[i] >> 8);
                byteArr[4 + 21 * i] = (byte)day[i];
                byteArr[5 + 21 * i] = (byte)(night[i] >> 24);
                byteArr[6 + 21 * i] = (byte)(night[i] >> 16);
                byteArr[7 + 21 * i] = (byte)(night[i] >> 8);
                byteArr[8 + 21 * i] = (byte)night[i];
                byteArr[9 + 21 * i] = (byte)(deadband[i] >> 24);
                byteArr[10 + 21 * i] = (byte)(deadband[i] >> 16);
                byteArr[11 + 21 * i] = (byte)(deadband[i] >> 8);
                byteArr[12 + 21 * i] = (byte)deadband[i];
                byteArr[13 + 21 * i] = (byte)(position[i] >> 24);
                byteArr[14 + 21 * i] = (byte)(position[i] >> 16);
                byteArr[15 + 21 * i] = (byte)(position[i] >> 8);
                byteArr[16 + 21 * i] = (byte)position[i];
                // Copies row i of the time table; see the row-major note on the Relay serializer.
                System.Buffer.BlockCopy(time, i * 5, byteArr, 17 + 21 * i, 5);
            }
            byteArr[43] = maxPosition;
            byteArr[44] = rainMaxPosition;
            byteArr[45] = (byte)(angleA >> 8);
            byteArr[46] = (byte)angleA;
            byteArr[47] = (byte)(angleB >> 8);
            byteArr[48] = (byte)angleB;
            byteArr[49] = (byte)(travelTime >> 8);
            byteArr[50] = (byte)travelTime;
            byteArr[51] = (byte)(changeDelay >> 8);
            byteArr[52] = (byte)changeDelay;
            byteArr[53] = (byte)(weatherHold >> 8);
            byteArr[54] = (byte)weatherHold;
            byteArr[55] = (byte)(mx1Position >> 24);
            byteArr[56] = (byte)(mx1Position >> 16);
            byteArr[57] = (byte)(mx1Position >> 8);
            byteArr[58] = (byte)mx1Position;

            char[] ret = new char[60];
            ret[0] = (char)1;
            for (int i = 1; i < 60; i++)
            {
                ret[i] = (char)byteArr[i - 1];
            }
            return ret;
        }
        private byte parseByte(string line)
        {
            string[] data;
            data = line.Split(':');
            if (data.Length < 2) return 0;
            return Convert.ToByte(data[1]);
        }
        /// <summary>
        /// Parses the value as 0 to 65535 and reinterprets the bits as a short, so 40000 is stored
        /// as -25536 and serializes to the same two bytes.
        /// </summary>
        private short parseShort(string line)
        {
            string[] data;
            data = line.Split(':');
            if (data.Length < 2) return 0;
            return (short)Convert.ToUInt16(data[1]);
        }
        private int parseInt(string line)
        {
            string[] data;
            data = line.Split(':');
            if (data.Length < 2) return 0;
            return Convert.ToInt32(data[1]);
        }
        /// <summary>
        /// Same column 2 to 4 fill as the relay version, but always writes into this object's own
        /// time table.
        /// </summary>
        private void parseTime(string line, int idx)
        {
            string[] data;
            data = line.Split(':');
            if (data.Length < 2) return;
            time[idx, 2] = Convert.ToByte(data[1]);
            if (data.Length < 3) return;
            time[idx, 3] = Convert.ToByte(data[2]);
            if (data.Length < 4) return;
            time[idx, 4] = Convert.ToByte(data[3]);
        }
        /// <summary>
        /// Indexed keys go to the two-entry arrays; there is no range check here, so an index of 2
        /// or more throws, and the constructor catches it.
        /// </summary>
        public void read(string line)
        {
            if (line.IndexOf('[') != -1)
            {
                ushort idx = Convert.ToUInt16(Convert.ToString(line[line.IndexOf('[') + 1]));
                // Checks run in order and stop at the first match, so a line holding several
                // keywords is handled only by the earliest.
                if (line.Contains("DAY"))
                {
                    day[idx] = parseInt(line);
                }
                else if (line.Contains("NIGHT"))
                {
                    night[idx] = parseInt(line);
                }
                else if (line.Contains("DEADBAND"))
                {
                    deadband[idx] = parseInt(line);
                }
                else if (line.Contains("POSITION"))
                {
                    position[idx] = parseInt(line);
                }
            }
            else
            {
                if (line.Contains("MAXSPEED"))
                {
                    maxSpeed = parseByte(line);
                }
                else if (line.Contains("RAINMAX"))
                {
                    rainMaxPosition = parseByte(line);
                }
                else if (line.Contains("MAXPOSITION"))
                {
                    maxPosition = parseByte(line);
                }
                else if (line.Contains("ANGLEA"))
                {
                    angleA = parseShort(line);
                }
                else if (line.Contains("ANGLEB"))
                {
                    angleB = parseShort(line);
                }
                else if (line.Contains("TRAVEL"))
                {
                    travelTime = parseShort(line);
                }
                else if (line.Contains("CHANGE"))
                {
                    changeDelay = parseShort(line);
                }
                else if (line.Contains("WEATHER"))
                {
                    weatherHold = parseShort(line);
                }
                else if (line.Contains("CURRENT"))
                {
                    // Parsed as a signed int, then cast, so a negative input wraps to a large
                    // unsigned value.
                    mx1Position = (uint)parseInt(line);
                }
                else if (line.Contains("OPEN"))
                {
                    parseTime(line, 0);
                }
                else if (line.Contains("CLOSE"))
                {
                    parseTime(line, 1);
                }
            }
        }
    }

    /// <summary>
    /// Holds settings for up to MAXPUMPS pumps plus two control entries of target, deadband and
    /// delay and two single values. numPumps must be set before read and toCharArr.
    /// </summary>
    class Doser
    {
        private const int MAXPUMPS = 4;
        private int pumpCount = 0;
        public int numPumps
        {
            get { return pumpCount; }
            set { pumpCount = value; }
        }
        byte[] mode = new byte[MAXPUMPS];
        short[] dose = new short[MAXPUMPS];
        byte[] ecLock = new byte[MAXPUMPS];
        short[] target = new short[2];
        short[] deadband = new short[2];
        short[] delay = new short[2];
        short suckback = 0;
        short flowrate = 0;

        /// <summary>
        /// Writes 4 bytes per pump (mode, big-endian dose, ecLock), then two 6-byte control
        /// entries, then suckback and flowrate, for 4 * numPumps + 16 bytes. With 2 pumps that is
        /// 24 bytes, suckback starts at byte 20, and with the two header chars the result is 26
        /// chars.
        /// </summary>
        public char[] toCharArr()
        {
            byte[] byteArr = new byte[numPumps * 4 + 16];
            int i;
            for (i = 0; i < numPumps; i++)
            {
                byteArr[4 * i + 0] = mode[i];
                byteArr[4 * i + 1] = (byte)(dose[i] >> 8);
                byteArr[4 * i + 2] = (byte)dose[i];
                byteArr[4 * i + 3] = ecLock[i];
            }
            for (i = 0; i < 2; i++)
            {
                byteArr[4 * numPumps + 6 * i + 0] = (byte)(target[i] >> 8);
                byteArr[4 * numPumps + 6 * i + 1] = (byte)target[i];
                byteArr[4 * numPumps + 6 * i + 2] = (byte)(deadband[i] >> 8);
                byteArr[4 * numPumps + 6 * i + 3] = (byte)deadband[i];
                byteArr[4 * numPumps + 6 * i + 4] = (byte)(delay[i] >> 8);
                byteArr[4 * numPumps + 6 * i + 5] = (byte)delay[i];
            }
            byteArr[12 + 4 * numPumps] = (byte)(suckback >> 8);
            byteArr[13 + 4 * numPumps] = (byte)suckback;
            byteArr[14 + 4 * numPumps] = (byte)(flowrate >> 8);
            byteArr[15 + 4 * numPumps] = (byte)flowrate;


            // Header: kind tag 2, then the pump count.
            char[] ret = new char[byteArr.Length + 2];
            ret[0] = (char)(2);
            ret[1] = (char)numPumps;
            for (i = 2; i < byteArr.Length + 2; i++)
            {
                ret[i] = (char)byteArr[i - 2];
            }
            return ret;
        }
        private byte parseByte(string line)
        {
            string[] data;
            data = line.Split(':');
            if (data.Length < 2) return 0;
            return Convert.ToByte(data[1]);
        }
        private short parseShort(string line)
        {
            string[] data;
            data = line.Split(':');
            if (data.Length < 2) return 0;
            return (short)Convert.ToUInt16(data[1]);
        }
        /// <summary>
        /// Indexed lines set per-pump or control-entry values; unindexed lines set suckback or
        /// flowrate. The index is the single character after '['.
        /// </summary>
        public void read(string line)
        {
            if (line.IndexOf('[') != -1)
            {
                ushort idx = Convert.ToUInt16(Convert.ToString(line[line.IndexOf('[') + 1]));
                if (idx > numPumps)
                    return;
                if (line.Contains("MODE"))
                {
                    // OFF is tested first, then EC, then PH with UP or DOWN; anything else is read
                    // as a number after the colon.
                    if (line.Contains("OFF"))
                    {
                        mode[idx] = 0;
                    }
                    else if (line.Contains("EC"))
                    {
                        mode[idx] = 1;
                    }
                    else if (line.Contains("PH") && line.Contains("UP"))
                    {
                        mode[idx] = 2;
                    }
                    else if (line.Contains("PH") && line.Contains("DOWN"))
                    {
                        mode[idx] = 3;
                    }
                    else
                        mode[idx] = parseByte(line);
                }
                else if (line.Contains("LOCKED"))
                {
                    // A "T" anywhere in the normalized line sets the lock to 1; otherwise an "F"
                    // sets 0; otherwise the number after the colon is used.
                    if (line.Contains("T"))
                    {
                        ecLock[idx] = 1;
                    }
                    else if (line.Contains("F"))
                    {
                        ecLock[idx] = 0;
                    }
                    else
                        ecLock[idx] = parseByte(line);
                }
                else if (line.Contains("DOSE"))
                {
                    dose[idx] = parseShort(line);
                }
                else if (line.Contains("TARGET"))
                {
                    target[idx] = parseShort(line);
                }
                else if (line.Contains("DEADBAND"))
                {
                    deadband[idx] = parseShort(line);
                }
                else if (line.Contains("DELAY"))
                {
                    delay[idx] = parseShort(line);
                }
            }
            else
            {
                if (line.Contains("SUCKBACK"))
                {
                    suckback = parseShort(line);
                }
                else if (line.Contains("FLOWRATE"))
                {
                    flowrate = parseShort(line);
                }
            }
        }
    }

    /// <summary>
    /// Picks the accessory kind from a settings file's header line and forwards the file's lines
    /// and the serialization request to that kind's object.
    /// </summary>
    class Accessory
    {
        /// <summary>
        /// Drops everything from the first "//" onward.
        /// </summary>
        string removeComments(string s)
        {
            if (s.IndexOf("//") != -1)
                return s.Remove(s.IndexOf("//"));
            else
                return s;
        }
        /// <summary>
        /// Normalizes a line for keyword matching, so "dose [1] : 20 // note" becomes "DOSE[1]:20".
        /// </summary>
        string stdFormat(string s)
        {
            s = removeComments(s);
            return s.Replace(" ", string.Empty).Replace("\t", string.Empty).ToUpper().Trim();
        }
        private Relay relay = new Relay();
        private bool relayFlag = false;
        private MX1 mx1 = new MX1();
        private bool mx1Flag = false;
        private Doser dozer = new Doser();
        private bool doserFlag = false;

        /// <summary>
        /// url is opened as a file path. An empty file leaves every flag false, so toCharArr then
        /// returns an empty array.
        /// </summary>
        public Accessory(string url)
        {
            try
            {
                StreamReader sr = new StreamReader(url);
                string line;
                line = sr.ReadLine();
                if (line != null)
                {
                    line = stdFormat(line);
                    // The model name is expected at the start of the header, because the count is
                    // read from its third character whatever position the match was found at.
                    if (line.Contains("RX1") || line.Contains("RX4") || line.Contains("RD8"))
                    {
                        relayFlag = true;
                        // The relay count is that digit plus one: "RX1" gives 2, "RX4" gives 5,
                        // "RD8" gives 9.
                        relay.numRelays = Convert.ToInt32(line[2].ToString()) + 1;
                    }
                    if (line.Contains("MX1"))
                    {
                        mx1Flag = true;
                    }
                    if (line.Contains("AD1") || line.Contains("AD2") || line.Contains("AD4"))
                    {
                        doserFlag = true;
                        // The pump count is the digit itself, so "AD2" gives 2 pumps.
                        dozer.numPumps = Convert.ToInt32(line[2].ToString());
                    }
                }
                while ((line = sr.ReadLine()) != null)
                {
                    line = stdFormat(line);
                    // Only one object receives lines: relay first, then MX1, then doser, if the
                    // header matched more than one.
                    if (relayFlag)
                    {
                        relay.read(line);
                    }
                    else if (mx1Flag)
                    {
                        mx1.read(line);
                    }
                    else if (doserFlag)
                    {
                        dozer.read(line);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a missing file or a bad number, is printed and stops
                // reading; values parsed before the failure stay in place.
                Console.Write(e);
            }
        }
        /// <summary>
        /// Returns an empty array when no kind was detected. Each later check overwrites the
        /// earlier result, so when several flags are set the last one checked wins.
        /// </summary>
        public char[] toCharArr()
        {
            char[] charArr = new char[0];
            if (relayFlag)
            {
                charArr = relay.toCharArr();
            }
            if (mx1Flag)
            {
                charArr = mx1.toCharArr();
            }
            if (doserFlag)
            {
                charArr = dozer.toCharArr();
            }
            return charArr;
        }
    }
}
