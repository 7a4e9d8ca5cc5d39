/*
 * The About window: the main window fills in the copyright line and the tool version of the
 * build's brand.
 */
using System.Windows;

namespace PirnterUtility
{
    public partial class about_widow : Window
    {
        public about_widow()
        {
            InitializeComponent();
        }
    }
}
