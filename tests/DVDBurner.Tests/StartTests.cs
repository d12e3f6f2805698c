/*
 * Checks that FormDriver.Open leaves the main window visible and listed in Application.OpenForms,
 * closing it in finally.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DVDBurner.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensTheMainWindow()
        {
            FormMain form = FormDriver.Open();
            try
            {
                Assert.True(form.Visible);
                Assert.Contains(form, Application.OpenForms.Cast<Form>());
            }
            finally
            {
                FormDriver.Close(form);
            }
        }
    }
}
