using System;
using System.IO;
using System.Reflection;

namespace PirnterUtility {
    public class App : System.Windows.Application {
        private bool _contentLoaded;

        private static System.Reflection.Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = executingAssembly.GetName();
            string resourceName = assemblyName.Name + ".resources";
            AssemblyName requestedAssembly = new AssemblyName(args.Name);
            string requestedAssemblyName = "";
            if (resourceName == requestedAssembly.Name)
            {
            	requestedAssemblyName = assemblyName.Name + ".g.resources";
            }
            else
            {
            	requestedAssemblyName = requestedAssembly.Name + ".dll";
            	if (!requestedAssembly.CultureInfo.Equals(System.Globalization.CultureInfo.InvariantCulture))
            	{
            		requestedAssemblyName = string.Format("{0}\\{1}", requestedAssembly.CultureInfo, requestedAssemblyName);
            	}
            }
            using (Stream stream = executingAssembly.GetManifestResourceStream(requestedAssemblyName))
            {
                if (stream == null) return null;
                Byte[] assemblyData = new Byte[stream.Length];
                stream.Read(assemblyData, 0, assemblyData.Length);
                return System.Reflection.Assembly.Load(assemblyData);
            }
        }
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.STAThreadAttribute()]
        public static void Main() {
            PirnterUtility.App app = new PirnterUtility.App();
            app.InitializeComponent();
            app.Run();
        }

        protected override void OnStartup(System.Windows.StartupEventArgs e)
        {
            base.OnStartup(e);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnResolveAssembly);
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            this._contentLoaded = true;
            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
            global::System.Uri resourceLocater = new global::System.Uri("/PrinterUtility;component/app.xaml", global::System.UriKind.Relative);
            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}
