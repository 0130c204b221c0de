// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Engine: the wrapper around the Sage 50c host).
using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using SmartFramework.Core.Utilities;

namespace SmartFramework.Sage50c.Engine
{
    public partial class SageEngine
    {
        private readonly JsonSerializer _serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            NullValueHandling = NullValueHandling.Include,
            TypeNameHandling = TypeNameHandling.None
        });

        public JsonSerializer Serializer => _serializer;

        public SmartResponse ExecuteWhileInvoke(Func<SmartResponse> work)
        {
            Form owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            if (owner != null && !owner.IsDisposed && owner.InvokeRequired)
            {
                return (SmartResponse)owner.Invoke(work);
            }
            return work();
        }
    }
}
