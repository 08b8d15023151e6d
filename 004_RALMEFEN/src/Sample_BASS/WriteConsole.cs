/*
 * Logs to the console and provides a TextWriter that copies each written character into a WPF
 * TextBox.
 */
using System;
using System.Text;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Sample_BASS
{
    public class WriteConsole
    {
        public static void Log(string log)
        {
            Console.WriteLine(log);
        }
    }
    public class TextBoxStreamWriter : System.IO.TextWriter
    {
        TextBox _output = null;

        public TextBoxStreamWriter(TextBox output)
        {
            _output = output;
        }

        public override void Write(char value)
        {
            base.Write(value);
            try
            {
                // Invoke blocks the writing thread until the UI thread has appended the character;
                // any exception from dispatching or appending is swallowed, so that character is
                // dropped.
                _output.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
                {
                    _output.AppendText(value.ToString());
                }));
            }
            catch
            {

            }

        }

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
