// Stands in for the Sage 50c data manager's status events (S50cData22.DataManagerEvents): the wait cursor while the database works
using System.Collections.Generic;
using System.Windows.Forms;

namespace S50cData22
{
    public class DataManagerEvents
    {
        private readonly HashSet<string> _running = new HashSet<string>();

        public void DBStatusStart(string requestId, int messageId)
        {
            _running.Add(requestId);
            Cursor.Current = Cursors.WaitCursor;
        }

        public void DBStatusFinish(string requestId)
        {
            _running.Remove(requestId);
            if (_running.Count == 0)
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
