using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormMain : Form
    {
        private void ProcessQueueAsync()
        {
            throw new NotImplementedException("[burn-cd]");
        }

        private void HandleBurnFailure()
        {
            throw new NotImplementedException("[burn-cd]");
        }

        private async Task<int> RunProbeAsync()
        {
            throw new NotImplementedException("[burn-cd]");
        }

        private async Task<int> RunEncodeAsync()
        {
            throw new NotImplementedException("[burn-cd]");
        }

        private async Task<int> RunPhase04Async()
        {
            throw new NotImplementedException("[burn-cd]");
        }

        private async Task<int> RunPhase05Async()
        {
            throw new NotImplementedException("[burn-cd]");
        }

        private async Task<int> RunPhase12Async()
        {
            throw new NotImplementedException("[burn-cd]");
        }

        private async Task<int> RunPhase13Async()
        {
            throw new NotImplementedException("[burn-cd]");
        }

        private async Task<int> RunPhase14Async()
        {
            throw new NotImplementedException("[burn-cd]");
        }

        private void ProcessOutputAsync()
        {
            throw new NotImplementedException("[progress]");
        }

        private void UpdateProcessProgress(object state)
        {
            throw new NotImplementedException("[progress]");
        }

        private void ShowFileCount(object state)
        {
            throw new NotImplementedException("[progress]");
        }

        private void ProcessPendingTasks()
        {
            throw new NotImplementedException("[progress]");
        }
    }
}
