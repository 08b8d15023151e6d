using System.Windows;
using System.Windows.Data;

namespace Sample_BASS
{
    public static class UIHelper
    {
        public static void Bind(object dataSource, string sourcePath, FrameworkElement destinationObject, DependencyProperty dp)
        {
            Bind(dataSource, sourcePath, destinationObject, dp, BindingMode.OneWay);
        }

        public static void Bind(object dataSource, string sourcePath, FrameworkElement destinationObject, DependencyProperty dp, BindingMode bindingMode)
        {
            Binding binding = new Binding();
            binding.Source = dataSource;
            binding.Path = new PropertyPath(sourcePath);
            binding.Mode = bindingMode;
            destinationObject.SetBinding(dp, binding);
        }
    }
}
