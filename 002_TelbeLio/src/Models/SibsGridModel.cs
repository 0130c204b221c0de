/*
 * Holds one workstation's connection settings: integer workstation and terminal ids, a client id,
 * an entity and a bearer token, plus a timeout. No value is checked, so zero ids and null strings
 * are kept as given.
 */
namespace TelbeLio.Models
{
    public class SibsGridModel
    {
        private int _workstationID;

        private string _clientID;

        private int _terminalID;

        private string _entity;

        private string _bearerToken;

        /// <summary>
        /// Unlike the other members, TimeOut is a public field rather than a property, and it
        /// starts at 120000 for each new row.
        /// </summary>
        public int TimeOut = 120000;

        public int WorkstationID
        {
            get
            {
                return _workstationID;
            }
            set
            {
                _workstationID = value;
            }
        }

        public string ClientID
        {
            get
            {
                return _clientID;
            }
            set
            {
                _clientID = value;
            }
        }

        public int TerminalID
        {
            get
            {
                return _terminalID;
            }
            set
            {
                _terminalID = value;
            }
        }

        public string Entity
        {
            get
            {
                return _entity;
            }
            set
            {
                _entity = value;
            }
        }

        public string BearerToken
        {
            get
            {
                return _bearerToken;
            }
            set
            {
                _bearerToken = value;
            }
        }
}
}
