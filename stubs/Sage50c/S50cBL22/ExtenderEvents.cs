// Stands in for the Sage 50c entity events an extender subscribes to (S50cBL22.ExtenderEvents)
namespace S50cBL22
{
    public class ExtenderEvents
    {
        public ExtenderEvents(string entityId)
        {
            EntityId = entityId;
        }

        public string EntityId { get; }

        public event ExtenderEventHandler OnInitialize;

        public event ExtenderEventHandler OnNew;

        public event ExtenderEventHandler OnBeforeLoad;

        public event ExtenderEventHandler OnLoad;

        public event ExtenderEventHandler OnValidating;

        public event ExtenderEventHandler OnSave;

        public event ExtenderEventHandler OnDelete;

        public event ExtenderEventHandler OnMenuItem;

        public event ExtenderEventHandler OnDispose;

        public int Subscribers
        {
            get
            {
                var handlers = new[] { OnInitialize, OnNew, OnBeforeLoad, OnLoad, OnValidating, OnSave, OnDelete, OnMenuItem, OnDispose };
                var count = 0;
                foreach (var handler in handlers)
                {
                    count += handler?.GetInvocationList().Length ?? 0;
                }
                return count;
            }
        }

        public ExtendedEventResult RaiseInitialize(object data) => Raise(OnInitialize, data);

        public ExtendedEventResult RaiseNew(object data) => Raise(OnNew, data);

        public ExtendedEventResult RaiseBeforeLoad(object data) => Raise(OnBeforeLoad, data);

        public ExtendedEventResult RaiseLoad(object data) => Raise(OnLoad, data);

        public ExtendedEventResult RaiseValidating(object data) => Raise(OnValidating, data);

        public ExtendedEventResult RaiseSave(object data) => Raise(OnSave, data);

        public ExtendedEventResult RaiseDelete(object data) => Raise(OnDelete, data);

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
