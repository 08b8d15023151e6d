using System.Windows.Controls;

namespace RALMEFEN.ViewModel
{
    /// <summary>
    /// The plain toggle button the Button_Toggle_* buttons are named after.
    /// </summary>
    public class Button_Toggle : Button
    {
    }
}
