using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PirnterUtility {
    public class UnitConverter : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        private string unitType_Before;
        private string unitType_After;
        private int DPIBackup;
        internal ComboBox DPICom;
        internal TextBox BeforeUnitTxt;
        internal ComboBox BeforeUnitCom;
        internal TextBox AfterUnitTxt;
        internal ComboBox AfterUnitCom;
        internal Button CovertBtn;
        private bool _contentLoaded;

        public UnitConverter() {
            InitializeComponent();
            DPIBackup = Tool.UnitChange.PrinterDPI;
        }

        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e) {
            Regex regex = new Regex("^-{0,1}\\d*(?:\\.[0-9]*)?$");
            TextBox box = (TextBox)sender;
            // The text as it would be with the typed characters, so a minus after digits is refused.
            if (regex.IsMatch(box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, e.Text)) && !(e.Text == "." && box.Text.Contains(e.Text))) {
                e.Handled = false;
                return;
            }
            e.Handled = true;
        }

        private void DPICom_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            switch (DPICom.SelectedIndex) {
                case 0:
                    Tool.UnitChange.PrinterDPI = 203;
                    break;
                case 1:
                    Tool.UnitChange.PrinterDPI = 300;
                    break;
                case 2:
                    Tool.UnitChange.PrinterDPI = 600;
                    break;
            }
        }

        private void BeforeUnitCom_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            switch (BeforeUnitCom.SelectedIndex) {
                case 0:
                    unitType_Before = "dot";
                    break;
                case 1:
                    unitType_Before = "mm";
                    break;
                case 2:
                    unitType_Before = "cm";
                    break;
                case 3:
                    unitType_Before = "inch";
                    break;
            }
        }

        private void AfterUnitCom_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            switch (AfterUnitCom.SelectedIndex) {
                case 0:
                    unitType_After = "dot";
                    break;
                case 1:
                    unitType_After = "mm";
                    break;
                case 2:
                    unitType_After = "cm";
                    break;
                case 3:
                    unitType_After = "inch";
                    break;
            }
        }

        private void CovertBtn_Click(object sender, RoutedEventArgs e) {
            if (DPICom.SelectedIndex != -1 && BeforeUnitTxt.Text != "") {
                if (!double.TryParse(BeforeUnitTxt.Text, out double value)) {
                    MessageBox.Show(FindResource("ErrorFormat") as string);
                    return;
                }
                switch (unitType_After) {
                    case "dot":
                        AfterUnitTxt.Text = Tool.UnitChange.OtherstoPixel(value, unitType_Before);
                        break;
                    case "mm":
                        AfterUnitTxt.Text = Tool.UnitChange.OtherstoMillim(value, unitType_Before);
                        break;
                    case "cm":
                        AfterUnitTxt.Text = Tool.UnitChange.OtherstoCm(value, unitType_Before);
                        break;
                    case "inch":
                        AfterUnitTxt.Text = Tool.UnitChange.OtherstoInch(value, unitType_Before);
                        break;
                }
                return;
            }
            MessageBox.Show(FindResource("ColumnEmpty") as string);
        }

        private void UnitConverterWindow_Closing(object sender, CancelEventArgs e) {
            Tool.UnitChange.PrinterDPI = DPIBackup;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            global::System.Uri resourceLocater = new global::System.Uri("/PrinterUtility;component/unitconverter.xaml", global::System.UriKind.Relative);
            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.Closing += new System.ComponentModel.CancelEventHandler(this.UnitConverterWindow_Closing);
            return;
            case 2:
            this.DPICom = ((System.Windows.Controls.ComboBox)(target));
            
            #line 58 "..\..\unitconverter.xaml"
            this.DPICom.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.DPICom_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 3:
            this.BeforeUnitTxt = ((System.Windows.Controls.TextBox)(target));
            
            #line 62 "..\..\unitconverter.xaml"
            this.BeforeUnitTxt.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(this.NumberValidationTextBox);
            
            #line default
            #line hidden
            return;
            case 4:
            this.BeforeUnitCom = ((System.Windows.Controls.ComboBox)(target));
            
            #line 64 "..\..\unitconverter.xaml"
            this.BeforeUnitCom.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.BeforeUnitCom_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 5:
            this.AfterUnitTxt = ((System.Windows.Controls.TextBox)(target));
            return;
            case 6:
            this.AfterUnitCom = ((System.Windows.Controls.ComboBox)(target));
            
            #line 70 "..\..\unitconverter.xaml"
            this.AfterUnitCom.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.AfterUnitCom_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 7:
            this.CovertBtn = ((System.Windows.Controls.Button)(target));
            
            #line 73 "..\..\unitconverter.xaml"
            this.CovertBtn.Click += new System.Windows.RoutedEventHandler(this.CovertBtn_Click);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}
