// Stands in for the Sage 50c system events an extender subscribes to (S50cBL22.ExtenderSystemEvents)
namespace S50cBL22
{
    public class ExtenderSystemEvents
    {
        public event ExtenderEventHandler OnInitialize;

        public event ExtenderEventHandler OnStartup;

        public event ExtenderEventHandler OnMenuItem;

        public event ExtenderEventHandler OnDispose;

        public ExtendedEventResult RaiseInitialize(object data) => Raise(OnInitialize, data);

        public ExtendedEventResult RaiseStartup(object data) => Raise(OnStartup, data);

        public ExtendedEventResult RaiseMenuItem(object data) => Raise(OnMenuItem, data);

        public ExtendedEventResult RaiseDispose(object data) => Raise(OnDispose, data);

        private ExtendedEventResult Raise(ExtenderEventHandler handler, object data)
        {
            var args = new ExtenderEventArgs(data);
            handler?.Invoke(this, args);
            return args.result;
        }
    }
}
