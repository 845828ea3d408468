/*
 * Each Fact drives Form1 the way a user would, against a python3 process that StandIn starts and
 * that answers on the port path set in the Port box. xUnit builds a new JobTests for every Fact,
 * so each test gets a fresh Form1 and a fresh board process, and Dispose tears both down. The
 * assembly attribute makes xUnit run test classes one after another instead of in parallel.
 * Commands go through StandIn.send, which returns only the text the click added to the output box.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelvoRix.Tests
{
    // Each job as a user does it: Form1 on the board stand-in, bus 1, address 2
    public class JobTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the process is started and its
        /// port file awaited before the form is touched; its bus and address match the default set
        /// by at(1, 2).
        /// </summary>
        StandIn board = new StandIn("grownet_board.py", "--bus 1 --address 2");
        Form1 form = new Form1();

        public JobTests()
        {
            // Button.PerformClick does nothing unless the button can be selected, which needs a
            // visible form, so Send would never fire on a hidden Form1.
            form.Show();
            // Text is set directly, so the dropdown's Click handler never runs and the path needs
            // no entry in its list.
            StandIn.find<ComboBox>(form, "comPortDropDown").Text = board.PortPath;
            at(1, 2);
        }

        public void Dispose()
        {
            form.Close();
            board.Dispose();
        }

        /// <summary>
        /// Later sends go to whatever bus and address these boxes hold when Send is clicked.
        /// </summary>
        void at(int bus, int address)
        {
            StandIn.find<TextBox>(form, "busNumTB").Text = bus.ToString();
            StandIn.find<TextBox>(form, "addressTB").Text = address.ToString();
        }

        string send(string command, string args = "")
        {
            return StandIn.send(form, command, args);
        }

        [Fact]
        public void SerialNumberWrittenReadsBack()
        {
            // writeSN answers "OK" with two newlines, and readSN gives back exactly the number
            // written.
            Assert.Equal("OK\n\n", send("writeSN", "26120001"));
            Assert.Equal("26120001\n", send("readSN"));
        }

        [Fact]
        public void ReadingGoesToTheLogFolder()
        {
            // A fresh name per run, so the log is never appended to a datalog.csv left by an
            // earlier run.
            string folder = Path.Combine(Path.GetTempPath(), "welvorix-log-" + Guid.NewGuid().ToString("N"));
            StandIn.find<TextBox>(form, "logPathTB").Text = folder;

            Assert.Equal("TEMPC=22.00 RH=55.00 LIGHT=300 CO2=400\n", send("readSensors"));
            // saveLog writes to logpath + "\\datalog.csv": in the folder on Windows, a file beside it here
            string log = folder + "\\datalog.csv";
            // Only the tail is checked, because the row starts with text the test does not fix.
            Assert.EndsWith(",TEMPC,22.00,RH,55.00,LIGHT,300,CO2,400", File.ReadAllText(log).Trim());
            File.Delete(log);
        }

        [Fact]
        public void DataLogHoldsEachReading()
        {
            // Two readings differ in their values, and both must show up in the log.
            send("readSensors");
            send("readSensors");
            string log = send("readLog", "SXE");
            // Two readings in 26 bytes gives 13 bytes each when read as SXE, so both appear as
            // whole lines.
            Assert.StartsWith("Number of Bytes received: 26\n", log);
            Assert.Contains(",TEMP=,22,C,RH=,55,%,LIGHT=,300,W/M2,CO2=,400,PPM\n", log);
            Assert.Contains(",TEMP=,22.25,C,RH=,54.5,%,LIGHT=,310,W/M2,CO2=,405,PPM\n", log);
            // read as SXW, the 26 bytes hold one 17-byte record and part of another
            Assert.Equal(1, send("readLog", "SXW").Split('\n').Count(l => l.Contains("WINDSPEED")));
        }

        [Fact]
        public void SetupShowsInStatusAndCommissionMovesTheBoard()
        {
            // Each setting is sent on its own, and readStatus is then expected to reflect all of
            // them at once.
            send("syncClock");
            send("setBoardType", "climate");
            send("convertUnit", "1");
            send("setOffset", "0 50 0");
            send("writeIntervals", "5 10 15");
            string status = send("readStatus");
            Assert.StartsWith("TYPE=6 UNIT=F ", status);
            // syncClock set the board's clock from this machine, so today's date is expected after
            // CLOCK=.
            Assert.Contains(" INTERVALS=5,10,15 OFFSETS=50,0,0,0 CLOCK=" + DateTime.Now.ToString("MM-dd-yyyy"), status);

            // After commissioning, the old bus 1, address 2 no longer answers, so at(3, 4) must
            // come before the next send.
            Assert.Equal("OK\n\n", send("commissionBoard", "3 4"));
            at(3, 4);
            // TYPE=6 still shows at the new address, so the settings moved with the board.
            Assert.StartsWith("TYPE=6 ", send("readStatus"));
        }

        [Fact]
        public void PumpStartsAndStops()
        {
            send("pumpContinuous", "1 2");
            // The reply always lists six pumps; only M2 changes.
            Assert.Equal("M1: 0% M2: 100% M3: 0% M4: 0% M5: 0% M6: 0%\n", send("pumpSettings"));
            send("pumpStop");
            Assert.Equal("M1: 0% M2: 0% M3: 0% M4: 0% M5: 0% M6: 0%\n", send("pumpSettings"));
        }

        [Fact]
        public void RelaySwitchedOnShowsOn()
        {
            send("relayCmd", "3 10 10");
            // ON carries an extra space so that every relay field is as wide as OFF.
            Assert.Equal("R1: OFF R2: OFF R3: ON  R4: OFF R5: OFF R6: OFF R7: OFF R8: OFF \n", send("relaySettings"));
        }

        [Fact]
        public void Mx1MovesToPercentage()
        {
            send("mx1Move", "40");
            Assert.StartsWith("MX1: \n\tPosition40%\n", send("mx1GetPos"));
        }

        [Fact]
        public void AccessoryFilesArriveWhole()
        {
            foreach (string kind in new[] { "RX1", "MX1", "AD2" })
            {
                string file = Path.Combine(StandIn.Root, "tests", "data", kind + ".txt");
                Assert.Equal("OK\n\n", send("writeSlaveValue", file));
                // The status ends with a byte count, which must equal the length Accessory builds
                // from the same file, so a short or padded transfer fails here.
                Assert.EndsWith("," + new Accessory(file).toCharArr().Length + "\n", send("readStatus"));
            }
        }

        [Fact]
        public void LcdDownloadCompletes()
        {
            // A second process with no bus or address arguments, on a port of its own; using kills
            // it even when an assertion fails.
            using (StandIn lcd = new StandIn("lcd.py"))
            {
                StandIn.find<Button>(form, "lcdManagerBtn").PerformClick();
                // The click opens a new LCDManager; Last picks the most recently opened one.
                LCDManager manager = Application.OpenForms.OfType<LCDManager>().Last();
                StandIn.find<ComboBox>(manager, "comPortDropDown").Text = lcd.PortPath;
                // The assertion right after this relies on the click handler finishing the whole
                // download before it returns.
                StandIn.find<Button>(manager, "downloadBtn").PerformClick();

                Assert.EndsWith("Start Screen Done\nDownload Complete\n", StandIn.find<RichTextBox>(manager, "outputRTB").Text);
                // Process output arrives on another thread, so the test waits up to 5 s (50 × 100
                // ms) for at least seven lines.
                for (int i = 0; i < 50 && lcd.Output.Count < 7; i++)
                    Thread.Sleep(100);
                // The first line is skipped; the array sizes match the lengths of font1, font2,
                // font3, logo_header and start_screen in Font.
                Assert.Equal(new[] { "mode no purge", "array 1: 760 bytes", "array 2: 1140 bytes", "array 3: 200 bytes", "array 4: 512 bytes", "array 5: 1024 bytes" }, lcd.Output.Skip(1).Take(6));
                manager.Close();
            }
        }
    }
}
