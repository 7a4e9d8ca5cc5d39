// Stand-in for Link.WPF.Toolkit.IPAddrBox (the real toolkit is served by no package registry):
// a text box for an IPv4 address that takes digits and dots only, at most four parts of 0-255.
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;

namespace Link.WPF.Toolkit
{
    public class IPAddrBox : TextBox
    {
        private static readonly Regex PartialAddress = new Regex(@"^(\d{1,3}(\.\d{0,3}){0,3})?$");

        public IPAddrBox()
        {
            MaxLength = 15;
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            string text = Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, e.Text);
            e.Handled = !IsPartialAddress(text);
            base.OnPreviewTextInput(e);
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
