/*
 * Calls GrowNET, Functions and Accessory directly, with no form involved. It covers timeouts,
 * record layouts per device type, accessory file parsing and value checks.
 */
using System.IO;
using System.IO.Ports;
using System.Linq;
using Xunit;

namespace WelvoRix.Tests
{
    public class RuleTests
    {
        [Fact]
        public void NothingAnsweringTimesOut()
        {
            // The board answers only at bus 1, address 2, so requests to address 9 get no reply.
            using (StandIn board = new StandIn("grownet_board.py", "--bus 1 --address 2"))
            {
                GrowNET grownet = new GrowNET();
                SerialPort port = new SerialPort(board.PortPath, 9600);
                // Each method has its own timeout wording, so the strings must match exactly.
                Assert.Equal("Com Port has timed out. Please check Com Port Settings and try again.\n", grownet.relaySettings(port, 1, 9));
                string reading = grownet.readSensors(port, 1, 9);
                Assert.Equal("Com Port timed out. Please check Com Port settings and try again.", reading);
                // and a reading that timed out is not logged
                string folder = board.PortPath + "-log";
                // saveLog is handed the timeout text itself, and no datalog.csv may come into
                // being.
                new Functions().saveLog(reading, folder);
                Assert.False(File.Exists(folder + "\\datalog.csv"));
            }
        }

        [Fact]
        public void FormatDataLaysOutEachDeviceType()
        {
            byte[] record = { 12, 10, 8, 30, 5, 0x08, 0xA2, 0x15, 0x7C, 0x01, 0x2C, 0x01, 0x90, 0x00, 0x0C, 0x00, 0x5A };
            // The first five bytes become the stamp that every layout begins with.
            string stamp = "12-10,8:30:5,TEMP=,22.1,";
            Assert.Equal(stamp + "C,RH=,55,%,LIGHT=,300,W/M2,CO2=,400,PPM,WINDSPEED=,12,MPH,DIRECTION=,90,DEG\n", Functions.formatData(record, "SXW"));
            Assert.Equal(Functions.formatData(record, "SXW"), Functions.formatData(record, "SXG"));
            // The record is cut to 13 or 15 bytes so each type gets only as many bytes as its
            // layout reads.
            Assert.Equal(stamp + "C,PH=,55,pH,EC=,300,uS,DO=,4,mg/L\n", Functions.formatData(record.Take(13).ToArray(), "SXH-DO"));
            Assert.Equal(stamp + "F,PH=,55,pH,EC=,300,uS,ORP=,400,mV,DO=,0.12,mg/L\n", Functions.formatData(record.Take(15).ToArray(), "GXH+"));
            Assert.Equal("Error.\n", Functions.formatData(null, "SXE"));
        }

        /// <summary>
        /// Returns the parsed array's length first, followed by the chars at the requested indexes
        /// as ints.
        /// </summary>
        static int[] pick(string file, params int[] at)
        {
            char[] arr = new Accessory(Path.Combine(StandIn.Root, "tests", "data", file)).toCharArr();
            return new[] { arr.Length }.Concat(at.Select(i => (int)arr[i])).ToArray();
        }

        [Fact]
        public void AccessoryFilesParse()
        {
            // length, kind and count, relay 0: day, night, deadband, mode, type, 24h on time; relay 1: cycle on and off, mode, type
            Assert.Equal(new[] { 46, 0, 2, 2, 0xEE, 2, 0xA8, 0, 20, 1, 1, 6, 30, 1, 0x2C, 2, 0x58, 0, 2 },
                pick("RX1.txt", 0, 1, 2, 3, 4, 5, 6, 7, 12, 13, 16, 17, 30, 31, 32, 33, 34, 35));
            // length, kind, max speed, day 0, night 1, open time, travel, current position
            Assert.Equal(new[] { 60, 1, 80, 25, 10, 7, 15, 120, 40 }, pick("MX1.txt", 0, 1, 5, 30, 20, 21, 51, 59));
            // length, kind and count, pump 0: mode, dose, lock; pump 1: mode; target 0, suckback, flowrate
            Assert.Equal(new[] { 26, 2, 2, 1, 0, 150, 1, 3, 4, 0xB0, 5, 30 }, pick("AD2.txt", 0, 1, 2, 3, 4, 5, 6, 10, 11, 23, 25));
        }

        [Fact]
        public void CheckValueRejectsEmptyAndDecimal()
        {
            Functions function = new Functions();
            // True for empty and decimal input and false for the whole number "15".
            Assert.True(function.checkValue(""));
            Assert.True(function.checkValue("1.5"));
            Assert.False(function.checkValue("15"));
        }
    }
}
