using SmartFramework.Sage50c.Interfaces;

namespace App.Documents
{
    internal class FuncPOS
    {
        private ISmartApp _app;

        public FuncPOS(ISmartApp app)
        {
            SmartApp = app;
        }

        public ISmartApp SmartApp
        {
            get { return _app; }
            set { _app = value; }
        }

        public void OnFuncPOS(string text)
        {
        }
    }
}
