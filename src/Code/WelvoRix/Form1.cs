/*
 * Sends GrowNET commands over a serial port through reflection. The constructor fills the command
 * list from GrowNET's own public instance methods, and the send button finds the chosen method by
 * name, converts the bus, address and argument text into typed values, and invokes it with a new
 * SerialPort first. Returned text goes to the output box and, for readSensors, to the log path.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace WelvoRix
{
    public partial class Form1 : Form
    {
        GrowNET grownet = new GrowNET();
        Functions function = new Functions();
        // The device types that Functions.formatData lays out
        string[] deviceTypes = { "SXE", "SXC", "SXG", "SXW", "SXH", "SXHM", "SXH-ORP", "SXHM-ORP", "SXH-DO", "SXHM-DO", "GXH", "GXH+" };

        public Form1()
        {
            InitializeComponent();
            comPortDropDown.Items.AddRange(SerialPort.GetPortNames());
            if (comPortDropDown.Items.Count > 0)
            {
                comPortDropDown.SelectedIndex = 0;
            }
            // Every command of GrowNET, with the names of the arguments after comPort, busNum and address
            foreach (MethodInfo method in typeof(GrowNET).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                // Each entry is the method name followed by the names of its parameters after the
                // first three, so sendBtn_Click can find the method again from the entry's first
                // token.
                commandDropDown.Items.Add(method.Name + string.Concat(method.GetParameters().Skip(3).Select(p => " " + p.Name)));
            }
            commandDropDown.SelectedIndex = 0;
        }

        object toNumber(Type type, string arg)
        {
            // Text that function.checkValue reports as true is rejected before any conversion.
            if (function.checkValue(arg))
            {
                throw new FormatException();
            }
            if (type == typeof(bool))
            {
                // Booleans are typed as a byte: "1" gives true, while "0" or "2" give false.
                return Convert.ToByte(arg) == 1;
            }
            if (type == typeof(char))
            {
                // Characters are typed by their code, so "65" becomes (char)65.
                return (char)Convert.ToByte(arg);
            }
            return Convert.ChangeType(arg, type);
        }

        object toArgument(ParameterInfo parameter, string arg, string[] args)
        {
            if (parameter.ParameterType == typeof(string[]))
            {
                // A string[] parameter receives the whole argument list, not one argument. Each
                // entry is checked as a byte and turned back into its decimal text, and
                // DefaultIfEmpty makes an empty list give a single "" entry.
                return args.DefaultIfEmpty("").Select(a => toNumber(typeof(byte), a).ToString()).ToArray();
            }
            if (parameter.ParameterType == typeof(Accessory))
            {
                return new Accessory(arg);
            }
            if (parameter.Name == "boardType")
            {
                // Board types are typed by enum member name and passed on as that member's integer
                // value.
                return Convert.ToInt32(Enum.Parse(typeof(Functions.BoardTypes), arg));
            }
            // Device types must match an entry of deviceTypes exactly.
            if (parameter.Name == "deviceType" && !deviceTypes.Contains(arg))
            {
                throw new FormatException();
            }
            if (parameter.ParameterType == typeof(string))
            {
                return arg;
            }
            return toNumber(parameter.ParameterType, arg);
        }

        private void sendBtn_Click(object sender, EventArgs e)
        {
            MethodInfo method = typeof(GrowNET).GetMethod(function.Parse(commandDropDown.Text)[0]);
            ParameterInfo[] parameters = method.GetParameters();
            string[] args = function.Parse(argsTB.Text);
            object[] values = new object[parameters.Length];
            values[0] = new SerialPort(comPortDropDown.Text, Convert.ToInt32(baudDropDown.Text));

            try
            {
                values[1] = toNumber(typeof(byte), busNumTB.Text);
                values[2] = toNumber(typeof(byte), addressTB.Text);
                // Arguments fill the parameters from the fourth one on, in order. A missing
                // argument is passed as "" and goes through the same conversion.
                for (int i = 3; i < parameters.Length; i++)
                {
                    values[i] = toArgument(parameters[i], i - 3 < args.Length ? args[i - 3] : "", args);
                }
            }
            catch (Exception)
            {
                // Any exception thrown while converting lands here, and the command is not
                // invoked.
                MessageBox.Show("Please enter the bus, the address and the arguments:\n" + commandDropDown.Text, "Syntax Error", MessageBoxButtons.OK);
                return;
            }

            // The command's return value is cast to string for the output box and the log.
            string ret = (string)method.Invoke(grownet, values);
            outputRTB.AppendText(ret + "\n");
            if (method.Name == "readSensors" && logPathTB.Text != "")
            {
                // setTime runs before saveLog for each reading that is logged.
                function.setTime();
                function.saveLog(ret, logPathTB.Text);
            }
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            function.saveDataLog(outputRTB.Text);
        }

        private void lcdManagerBtn_Click(object sender, EventArgs e)
        {
            new LCDManager().Show();
        }

        private void comPortDropDown_Click(object sender, EventArgs e)
        {
            // Rebuilding the list on each click picks up ports that appeared after the form
            // opened.
            comPortDropDown.Items.Clear();
            comPortDropDown.Items.AddRange(SerialPort.GetPortNames());
        }
    }
}
