/*
 * Checks the app's first start and what a second start keeps. The first start must title the
 * window and write that title to the console, install the data file and both standard style files,
 * and show the rota page bound to its model with the preview already built. The console is swapped
 * for a StringWriter only around Start and restored in the finally block.
 */
using System;
using System.IO;
using ElderlyInfirmRota.PageModels;
using ElderlyInfirmRota.Pages;
using Xamarin.Forms;
using Xunit;

namespace ElderlyInfirmRota.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartInstallsFilesAndShowsTheRotaPage()
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                var app = AppHost.Start();

                Assert.Equal("Elderly and Infirm Rota", app.MainWindow.Title);
                Assert.Contains("Elderly and Infirm Rota", output.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.True(File.Exists(AppHost.DataFile));
            Assert.True(File.Exists(Path.Combine(AppHost.StylesFolder, "ElderlyInfirm-Schedule-v1.css")));
            Assert.True(File.Exists(Path.Combine(AppHost.StylesFolder, "ElderlyInfirm-Schedule-v1.xsl")));
            var page = Assert.IsType<ElderlyInfirmPage>(Application.Current.MainPage);
            var model = Assert.IsType<ElderlyInfirmPageModel>(page.BindingContext);
            Assert.Contains("<html", model.HtmlSource.Html);
            // The web view shows the model's HtmlSource object itself.
            Assert.Same(model.HtmlSource, page.ScheduleWebView.Source);

            // A second start keeps the data file.
            var data = File.ReadAllText(AppHost.DataFile)
                .Replace("<Elders />", "<Elders><Elder>Ann</Elder></Elders>")
                .Replace("<Publishers />", "<Publishers><Publisher>Bob</Publisher></Publishers>");
            // The Replace calls rely on a fresh data file holding the empty <Elders /> and
            // <Publishers /> elements; otherwise the text stays unchanged and the elder check
            // below fails.
            File.WriteAllText(AppHost.DataFile, data);
            AppHost.Restart();
            Assert.Equal(data, File.ReadAllText(AppHost.DataFile));
            Assert.Equal(new[] { "Ann" }, AppHost.Model.EldersCollection);
        }
    }
}
