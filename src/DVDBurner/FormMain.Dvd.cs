using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormMain : Form
    {
        private async Task<int> RunPhase08Async()
        {
            throw new NotImplementedException("[burn-dvd]");
        }

        private async Task<int> RunPhase09Async()
        {
            throw new NotImplementedException("[burn-dvd]");
        }

        private async Task<int> RunPhase10Async()
        {
            throw new NotImplementedException("[burn-dvd]");
        }

        private async Task<int> RunMuxAsync()
        {
            throw new NotImplementedException("[burn-dvd]");
        }

        private async Task<int> RunTrackAsync(string path)
        {
            throw new NotImplementedException("[burn-dvd]");
        }
    }
}
