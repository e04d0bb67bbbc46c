// Stand-in for MahApps.Metro's MetroWindow (not served by the registry): a plain WPF Window.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Adds nothing to Window, unlike MahApps.Metro's MetroWindow, which draws its own title bar.
    /// </summary>
    public class MetroWindow : Window
    {
    }
}
