/*
 * Holds shared helpers: board-type enums, current-time strings kept in public fields, CSV log
 * writing, and decoding of raw logged sensor records into text. setTime fills the day, month,
 * year, hour, minute, second, date and time fields, and saveLog and saveDataLog read date and time
 * from them, so setTime must run before a log line is written. formatData is static and does not
 * use those fields; it walks a byte buffer in fixed-size records whose size and layout are chosen
 * by a device-type string.
 */
using System;
using System.Linq;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Windows.Forms;
using System.Collections.Generic;

namespace WelvoRix {
    class Functions {
        #region ENUMS
        public enum BoardTypes {
            hydro,
            hydroORP,
            hydroDO,
            hydroPH,
            hydroM,
            hydroMORP,
            hydroMDO,
            hydroPHM,
            /// <summary>
            /// The hydro members take 0 to 7 by position; climate is set to 6, so the members after
            /// it count on from there as 7, 8 and 9.
            /// </summary>
            climate = 6,
            climateWeather,
            climateLCD,
            climateWLCD
        }

        public enum RXTypes {
            RX4,
        }

        public enum DozerTypes {
            dozerAD1,
            dozerAD2,
            dozerAD4,
            dozerAD5,
            dozerAD6,
            dozerAD7,
            dozerAD8
        }

        public enum RDTypes {
            RD8,
        }

        public enum GXHTypes {
            GXH,
            GXHPlus
        }
        #endregion

        #region Vars
        /// <summary>
        /// Filled by setTime as zero-padded strings; date and time are the joined forms that
        /// saveLog writes into each row.
        /// </summary>
        public string day;
        public string month;
        public string year;
        public string hour;
        public string minute;
        public string second;
        public string date;
        public string time;
        #endregion

        #region Timekeeping
        /// <summary>
        /// Builds date as MM-DD-YYYY and time as HH:MM:SS in the fields and returns MMDDYYYY. For
        /// month 3 and day 5, FormatString gives "03" and "05", so date starts "03-05-" and the
        /// returned string starts "0305".
        /// </summary>
        public string setTime() {
            day = System.DateTime.Now.Day.ToString();
            month = System.DateTime.Now.Month.ToString();
            year = System.DateTime.Now.Year.ToString();
            hour = System.DateTime.Now.Hour.ToString();
            minute = System.DateTime.Now.Minute.ToString();
            second = System.DateTime.Now.Second.ToString();

            day = FormatString(day);
            month = FormatString(month);
            date = month + "-" + day + "-" + year;

            hour = FormatString(hour);
            minute = FormatString(minute);
            second = FormatString(second);
            time = hour + ":" + minute + ":" + second;

            day = FormatString(day);
            month = FormatString(month);

            return month + day + year;
        }

        /// <summary>
        /// Keeps at most the first two characters and left-pads a single character with "0": "7"
        /// becomes "07", "42" stays as is, and null returns null.
        /// </summary>
        private static string FormatString(string str) {
            if (str == null) {
                return null;
            }

            str = str.Substring(0, Math.Min(2, str.Length));

            if (str.Length == 1) {
                str = "0" + str;
            }

            return str;
        }
        #endregion

        #region Saving to File
        /// <summary>
        /// Turns a "NAME = value" style line into CSV: splits on spaces, '=' and '_', drops empty
        /// pieces and joins with commas, so "TEMP = 25.3" becomes "TEMP,25.3".
        /// </summary>
        private string Replace(string str) {
            string[] sep = { " ", "=", "_" };
            string[] tokens = str.Split(sep, StringSplitOptions.RemoveEmptyEntries);
            return String.Join(",", tokens);
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Splits on spaces and '=', dropping empty pieces, so "PH = 6.5" yields "PH" and "6.5".
        /// </summary>
        public string[] Parse(string str) {
            char[] sep1 = { ' ', '=' };  
            return str.Split(sep1, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// True for an empty string or any string containing a '.'; a null argument throws on the
        /// Contains call.
        /// </summary>
        public bool checkValue(string str) {
            if (str == "" || str.Contains(".")) {
                return true;
            }

            return false;
        }

        public void saveLog(string line, string logpath) {
            // These three error messages are never written to the log.
            if (line == "Com Port timed out. Please check Com Port settings and try again." |
                line == "Com Port error. Check Com Port settings and try again." |
                line == "Checksum Invalid.\n") {
                return;
            }
            line = Replace(line);
            // Prefixes each row with the date and time fields as last set by setTime; before any
            // setTime call they are null and add nothing.
            string full_line = date + "," + time + "," + line;
            string fullLogPath = logpath + "\\datalog.csv";

            try {
                // Appends to datalog.csv inside logpath, creating it if absent; any write failure
                // is swallowed and the line is lost.
                StreamWriter sw = new StreamWriter(fullLogPath, true);
                sw.WriteLine(full_line);
                sw.Close();
                sw.Dispose();
            } catch (Exception e) { }
        }

        public void saveDataLog(string data) {
            try {
                // Called first so the date field used in the suggested file name is current,
                // giving names like Log_MM-DD-YYYY.csv.
                setTime();

                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.InitialDirectory = Convert.ToString(Environment.SpecialFolder.Personal);
                string name = "Log_" + date + ".csv";
                saveFileDialog1.FileName = name;
                saveFileDialog1.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
                saveFileDialog1.FilterIndex = 0;
                saveFileDialog1.RestoreDirectory = true;
                if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    File.WriteAllText(saveFileDialog1.FileName, data);
                }
            } catch {
                System.Windows.Forms.MessageBox.Show("Failed to save file.", "Error");
            }
        }
        #endregion

        private static string customToString(uint value, int numPlaces, int showPlaces) {
            // Divides by 10 to the power numPlaces, so value 2534 with numPlaces 2 gives 25.34
            // before it is turned into text.
            double preRetVal = value / (Math.Pow(10, numPlaces));
            string retVal = preRetVal.ToString();
            if(retVal.Contains('.')) retVal.Remove(retVal.IndexOf('.') + showPlaces-1);
            return retVal;
        }

        /// <summary>
        /// Decodes packed records: five one-byte fields (month, day, hour, minute, second), then
        /// 16-bit big-endian values. SXW and SXG records are 17 bytes, GXH and GXH+ 15 bytes, all
        /// others 13. A null buffer gives "Error.\n".
        /// </summary>
        public static string formatData(byte[] data, string deviceType) {
            if(data == null) {
                return "Error.\n";
            }
            string dataString = "";
            for(int i = 0; i < data.Length;) {
                // Stops when fewer bytes than one whole record remain, so a trailing partial
                // record is dropped; a 30-byte buffer of 13-byte records yields two lines.
                if(data.Length - i < (deviceType == "SXW" || deviceType == "SXG" ? 17 : deviceType == "GXH" || deviceType == "GXH+" ? 15 : 13)) {
                    break;
                }
                byte month = data[i];
                byte day = data[i + 1];
                byte hour = data[i + 2];
                byte minute = data[i + 3];
                byte second = data[i + 4];
                // High byte first: 0x09 then 0xE6 gives 2534, which customToString(…, 2, …) turns
                // into 25.34.
                uint temp = (uint)data[i + 5] << 8;
                temp |= data[i + 6];
                uint rh = (uint)data[i + 7] << 8;
                rh |= data[i + 8];
                uint light = (uint)data[i + 9] << 8;
                light |= data[i + 10];
                uint co2 = (uint)data[i + 11] << 8;
                co2 |= data[i + 12];
                uint wind = 0;
                uint dir = 0;
                if(deviceType == "SXW" || deviceType == "SXG") {
                    wind = (uint)data[i + 13] << 8;
                    wind |= data[i + 14];
                    dir = (uint)data[i + 15] <<  8;
                    dir |= data[i + 16];
                }
                else if (deviceType == "GXH" || deviceType == "GXH+") {
                    wind = (uint)data[i + 13] << 8;
                    wind |= data[i + 14];
                }
                // A device type not matched below gets only this timestamp prefix, with no
                // readings and no line break.
                dataString += month + "-" + day + "," + hour + ":" + minute + ":" + second + ",";
                if (deviceType == "SXE" || deviceType == "SXC")
                    dataString += "TEMP=," + customToString(temp, 2, 1) + ",C,RH=," + customToString(rh, 2, 1) + ",%,LIGHT=," + light + ",W/M2,CO2=," + co2 + ",PPM\n";
                else if (deviceType == "SXG" || deviceType == "SXW")
                    dataString += "TEMP=," + customToString(temp, 2, 1) + ",C,RH=," + customToString(rh, 2, 1) + ",%,LIGHT=," + light + ",W/M2,CO2=," + co2 + ",PPM,WINDSPEED=," + wind + ",MPH,DIRECTION=," + dir + ",DEG\n";
                else if(deviceType == "SXHM" || deviceType == "SXH")
                    dataString += "TEMP=," + customToString(temp, 2, 1) + ",C,PH=," + customToString(rh, 2, 2) + ",pH,EC=," + light + "\n";
                else if(deviceType == "SXHM-ORP" || deviceType == "SXH-ORP")
                    dataString += "TEMP=," + customToString(temp, 2, 1) + ",C,PH=," + customToString(rh, 2, 2) + ",pH,EC=," + light + ",uS,ORP=," + co2 + ",mV\n";
                else if(deviceType == "SXHM-DO" || deviceType == "SXH-DO")
                    dataString += "TEMP=," + customToString(temp, 2, 1) + ",C,PH=," + customToString(rh, 2, 2) + ",pH,EC=," + light + ",uS,DO=," + customToString(co2, 2, 1) + ",mg/L\n";
                else if(deviceType == "GXH" || deviceType == "GXH+") {
                    dataString += "TEMP=," + customToString(temp, 2, 1) + ",F,PH=," + customToString(rh, 2, 2) + ",pH,EC=," + light + ",uS,ORP=," + co2 + ",mV,DO=," + customToString(wind, 2, 1) + ",mg/L\n";
                }
                // Advances by the same record size used in the length check above, so each record
                // starts right after the last.
                if (deviceType == "SXW" || deviceType == "SXG")
                    i += 17;
                else if (deviceType == "GXH" || deviceType == "GXH+")
                    i += 15;
                else
                    i += 13;
            }
            return dataString;
        }
    }
}
