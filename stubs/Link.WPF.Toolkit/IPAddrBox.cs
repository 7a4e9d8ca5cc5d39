// Stand-in for Link.WPF.Toolkit.IPAddrBox (the real toolkit is served by no package registry):
// a text box for an IPv4 address that takes digits and dots only, at most four parts of 0-255,
// whether typed or pasted.
// Text set by code keeps its first four parts; when focus leaves, a missing or empty part is 0.
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Link.WPF.Toolkit
{
    public class IPAddrBox : TextBox
    {
        private static readonly Regex PartialAddress = new Regex(@"^(\d{1,3}(\.\d{0,3}){0,3})?$");

        static IPAddrBox()
        {
            TextProperty.OverrideMetadata(typeof(IPAddrBox), new FrameworkPropertyMetadata(null, CoerceAddress));
        }

        public IPAddrBox()
        {
            MaxLength = 15;
            DataObject.AddPastingHandler(this, OnPasting);
        }

        private static object CoerceAddress(DependencyObject box, object value)
        {
            string[] parts = (value as string ?? string.Empty).Split('.');
            return string.Join(".", parts, 0, System.Math.Min(parts.Length, 4));
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            if (Text != "")
            {
                string[] parts = (Text + "...").Split('.');
                for (int i = 0; i < 4; i++)
                    if (parts[i] == "")
                        parts[i] = "0";
                Text = string.Join(".", parts, 0, 4);
            }
            base.OnLostFocus(e);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = !KeepsPartialAddress(e.Text);
            base.OnPreviewTextInput(e);
        }

        private void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            if (!KeepsPartialAddress(e.DataObject.GetData(DataFormats.UnicodeText) as string ?? ""))
                e.CancelCommand();
        }

        private bool KeepsPartialAddress(string input)
        {
            return IsPartialAddress(Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, input));
        }

        private static bool IsPartialAddress(string text)
        {
            if (!PartialAddress.IsMatch(text))
                return false;
            foreach (string part in text.Split('.'))
                if (part.Length > 0 && int.Parse(part) > 255)
                    return false;
            return true;
        }
    }
}
