/*
 * WPF window whose constructor only loads its XAML. Its OK and Cancel click handlers have empty
 * bodies, so clicking either button does nothing.
 */
using System.Windows;
using System.Windows.Controls;


namespace C3D_PipeReport.UI
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();


        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {

        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
