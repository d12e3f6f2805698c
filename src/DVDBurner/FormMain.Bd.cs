using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormMain : Form
    {
        private async Task<int> RunPhase01Async()
        {
            throw new NotImplementedException("[burn-bd]");
        }

        private async Task<int> RunPhase02Async()
        {
            throw new NotImplementedException("[burn-bd]");
        }

        private async Task<int> RunPhase16Async()
        {
            throw new NotImplementedException("[burn-bd]");
        }

        private async Task<int> RunPhase17Async()
        {
            throw new NotImplementedException("[burn-bd]");
        }

        private async Task<int> RunPhase18Async()
        {
            throw new NotImplementedException("[burn-bd]");
        }

        private async Task<int> RunPhase21Async()
        {
            throw new NotImplementedException("[burn-bd]");
        }

        private async Task<int> RunPhase22Async()
        {
            throw new NotImplementedException("[burn-bd]");
        }

        private async Task<int> RunPhase24Async()
        {
            throw new NotImplementedException("[burn-bd]");
        }
    }
}
