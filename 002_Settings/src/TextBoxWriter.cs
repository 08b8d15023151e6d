/*
 * Sends TextWriter output into a WinForms TextBox one character at a time, marshalling each append
 * onto the control's UI thread.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

public class TextBoxWriter : TextWriter
{
	private TextBox textBox;

	public override Encoding Encoding => Encoding.UTF8;

	public TextBoxWriter(TextBox output)
	{
		textBox = output;
	}

	/// <summary>
	/// Only this overload is overridden; TextWriter's other Write calls funnel through it. Any
	/// exception is discarded.
	/// </summary>
	public override void Write(char value)
	{
		try
		{
			textBox.Invoke(new Action(delegate
			{
				textBox.AppendText(value.ToString());
			}));
		}
		catch
		{
		}
	}
}
