using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace PirnterUtility {
    public class WifiDefaultTimer : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        private System.Timers.Timer timer;
        private int timerCount;
        internal StackPanel OuterLayout;
        internal Label TimerLabel;
        internal ProgressBar TirmerProgress;
        internal Button CancelBtn;
        private bool _contentLoaded;
        private int timeoutSetting = 30;
        private int countTimer = 30;

        public WifiDefaultTimer() {
            InitializeComponent();
            startTimer();
            Closing += new CancelEventHandler(Window_Closing);
        }

        private void Window_Closing(object sender, CancelEventArgs e) {
            stopTimer();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        public void startTimer() {
            timer = new System.Timers.Timer();
            timerCount = 0;
            timer.Interval = 1000d;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timerTick);
            timer.Start();
            Dispatcher.BeginInvoke(new Action(() => {
                TirmerProgress.Value = 0d;
                TimerLabel.Content = countTimer.ToString() + "  " + FindResource("Secs")?.ToString();
            }));
        }

        private void timerTick(object sender, EventArgs e) {
            timerCount++;
            countTimer--;
            if (timerCount >= timeoutSetting) {
                Dispatcher.BeginInvoke(new Action(() => {
                    Close();
                }));
            }
            Dispatcher.BeginInvoke(new Action(() => {
                TirmerProgress.Value = timerCount;
                TimerLabel.Content = countTimer.ToString() + "  " + FindResource("Secs")?.ToString();
            }));
        }

        private void stopTimer() {
            if (timer != null) {
                timer.Stop();
                timer.Dispose();
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            global::System.Uri resourceLocater = new global::System.Uri("/PrinterUtility;component/wifidefaulttimer.xaml", global::System.UriKind.Relative);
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
            this.OuterLayout = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 2:
            this.TimerLabel = ((System.Windows.Controls.Label)(target));
            return;
            case 3:
            this.TirmerProgress = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 4:
            this.CancelBtn = ((System.Windows.Controls.Button)(target));
            
            #line 34 "..\..\wifidefaulttimer.xaml"
            this.CancelBtn.Click += new System.Windows.RoutedEventHandler(this.CancelBtn_Click);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}
