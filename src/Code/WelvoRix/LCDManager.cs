/*
 * Sends font, logo and start-screen data to a device over a serial port from a small form. The
 * download button handler opens the chosen port, sends a one-byte erase command, waits for a 'U'
 * reply, then pushes each byte array through sendArray, which frames it with a length and checks
 * acknowledgement bytes through waitForOK. Any exception on the way, a read timeout included,
 * lands in the handler's catch, which re-enables the button. The port list is filled when the form
 * is built and refreshed each time the drop-down is clicked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace WelvoRix
{
    public partial class LCDManager : Form
    {
        public LCDManager()
        {
            InitializeComponent();
            // Preselects the first port so the drop-down's Text holds a port name for
            // downloadBtn_Click; with no ports the list stays empty and nothing is selected.
            comPortDropDown.Items.AddRange(SerialPort.GetPortNames());
            if (comPortDropDown.Items.Count > 0)
            {
                comPortDropDown.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Reads a single reply byte and throws unless it is 0x06; ReadByte blocks up to the port's
        /// ReadTimeout, so a silent device also ends in an exception.
        /// </summary>
        void waitForOK(SerialPort sPort)
        {
            byte incoming = (byte)sPort.ReadByte();

            if(incoming != 0x06)
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Sends a big-endian two-byte length, then the data in blocks of 255 bytes, each block
        /// followed by one acknowledgement, plus a final acknowledgement. For 600 bytes the header
        /// is 0x02 0x58, the blocks are 255, 255 and 90 bytes, and four 0x06 bytes are read in all.
        /// An empty array sends 0x0000 and waits for the final acknowledgement only. The header
        /// keeps only the low 16 bits of the length.
        /// </summary>
        void sendArray(SerialPort sPort, byte[] arr)
        {
            byte[] size = new byte[2];
            size[0] = (byte)((arr.Length >> 8) & 0xFF);
            size[1] = (byte)(arr.Length & 0xFF);
            Console.WriteLine(arr.Length);
            Console.WriteLine("0x" + size[0].ToString("X2") + size[1].ToString("X2"));
            sPort.Write(size, 0, 2);

           
            for(int i = 0; i < arr.Length;)
            {
                for (int k = 0; k < 255; k++)
                {
                    // Stops the last, shorter block at the array end; the outer loop then still
                    // adds 255, which pushes i past Length and ends it.
                    if (i + k == arr.Length)
                    {
                        break;
                    }
                    sPort.Write(arr, i + k, 1);
                }
                waitForOK(sPort);
                i += 255;
            }
            
            waitForOK(sPort);
        }
        
        private void downloadBtn_Click(object sender, EventArgs e)
        {
            // Fixed line settings of 460800 baud, even parity, 8 data bits and one stop bit, on
            // whichever port name the drop-down shows.
            SerialPort sPort = new SerialPort(comPortDropDown.Text, 460800,
                Parity.Even, 8, System.IO.Ports.StopBits.One);

            // Ten seconds, in milliseconds, for every ReadByte in this method, in sendArray and in
            // waitForOK.
            sPort.ReadTimeout = 10000;

            try
            {
                outputRTB.Clear();
                downloadBtn.Enabled = false;

                sPort.Open();
                
                if (chkPurge.Checked)
                {
                    // 0xBA asks for the erase; the loop that follows sleeps on the UI thread for
                    // about 20 seconds, calling Refresh so each dot is painted while the form is
                    // otherwise blocked.
                    byte[] eraseChar = { 0xBA };
                    sPort.Write(eraseChar, 0, 1);
                    outputRTB.AppendText("Erasing Font Data. Please Wait.\n");
                    for(int i = 0; i < 20; i++)
                    {
                        outputRTB.AppendText(".");
                        outputRTB.Refresh();
                        System.Threading.Thread.Sleep(1000);
                    }
                    outputRTB.AppendText("\nDone\n");
                    outputRTB.Refresh();
                }
                else
                {
                    // Without purge, 0xAB is sent instead; in both cases the device must answer
                    // 'U' before any data goes out.
                    byte[] eraseChar = {0xAB};
                    sPort.Write(eraseChar, 0, 1);
                }

                // Supplies the byte arrays sent below.
                Font font = new Font();

                int incoming = sPort.ReadByte();

                // Any other reply ends the download quietly with no message in the output box.
                if (incoming != 'U')
                {
                    sPort.Close();
                    downloadBtn.Enabled = true;
                    return;
                }

                outputRTB.AppendText("Starting Download\n");                
                outputRTB.Refresh();

                // The arrays go in a fixed order: three fonts, the logo header, then one start
                // screen.
                sendArray(sPort, font.font1);
                
                outputRTB.AppendText("Font1 Done\n");
                outputRTB.Refresh();

                sendArray(sPort, font.font2);
                
                outputRTB.AppendText("Font2 Done\n");
                outputRTB.Refresh();
                
                sendArray(sPort, font.font3);

                outputRTB.AppendText("Font3 Done\n");
                outputRTB.Refresh();
                
                sendArray(sPort, font.logo_header);
                
                outputRTB.AppendText("Logo Done\n");
                outputRTB.Refresh();
                
                // The four radio buttons share groupBox1, so normally only one is checked and
                // exactly one start screen is sent.
                if (radNorrorex.Checked)
                {
                    sendArray(sPort, font.start_screen);
                }
                if(radTelsatix.Checked)
                {
                    sendArray(sPort, font.start_screen_sx);
                }
                if(radAGS.Checked)
                {
                    sendArray(sPort, font.start_screen_ixderen);
                }
                if (radCurrentCulture.Checked)
                {
                    sendArray(sPort, font.customImg);
                }
                
                outputRTB.AppendText("Start Screen Done\n");                
                outputRTB.Refresh();
                
                sPort.Close();

                outputRTB.AppendText("Download Complete\n");
                downloadBtn.Enabled = true;
            }
            catch (Exception excep)
            {
                // Every failure, a failed Open or an unexpected reply byte included, is reported
                // to the user as "Timeout"; the full exception goes only to the console.
                downloadBtn.Enabled = true;
                Console.WriteLine(excep.ToString());
                
                outputRTB.AppendText("Timeout\n");
                sPort.Close();
            }

        }

        private void comPortDropDown_Click(object sender, EventArgs e)
        {
            // Rebuilds the list from the ports present now, which also drops the current
            // selection.
            comPortDropDown.Items.Clear();
            comPortDropDown.Items.AddRange(SerialPort.GetPortNames());
        }
    }
}
