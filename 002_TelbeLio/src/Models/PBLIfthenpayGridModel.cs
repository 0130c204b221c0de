/*
 * Holds one row of per-workstation gateway settings, all as strings: a workstation id, a general
 * gateway key, a Multibanco entity, sub-entity and gateway key, an MB WAY gateway key and a
 * back-office key. Nothing is trimmed or validated, and every field starts null. The settings
 * model treats a row as unconfigured when its GatewayKey is null, empty or whitespace.
 */
namespace TelbeLio.Models
{
    public class PBLIfthenpayGridModel
    {
        /// <summary>
        /// WorkstationID is a string here, but an int in SibsGridModel, so values do not carry
        /// between the two without conversion.
        /// </summary>
        private string _workstationID;

        private string _gatewayKey;

        private string _multibancoEntity;

        /// <summary>
        /// The sub-entity is kept as text, so leading zeros, as in the three-zero default built by
        /// the settings model, are preserved.
        /// </summary>
        private string _multibancoSubEntity;

        private string _multibancoGatewayKey;

        private string _mbWayGatewayKey;

        private string _backOfficeKey;

        public string WorkstationID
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

        public string GatewayKey
        {
            get
            {
                return _gatewayKey;
            }
            set
            {
                _gatewayKey = value;
            }
        }

        public string MultibancoEntity
        {
            get
            {
                return _multibancoEntity;
            }
            set
            {
                _multibancoEntity = value;
            }
        }

        public string MultibancoSubEntity
        {
            get
            {
                return _multibancoSubEntity;
            }
            set
            {
                _multibancoSubEntity = value;
            }
        }

        public string MultibancoGatewayKey
        {
            get
            {
                return _multibancoGatewayKey;
            }
            set
            {
                _multibancoGatewayKey = value;
            }
        }

        public string MBWayGatewayKey
        {
            get
            {
                return _mbWayGatewayKey;
            }
            set
            {
                _mbWayGatewayKey = value;
            }
        }

        public string BackOfficeKey
        {
            get
            {
                return _backOfficeKey;
            }
            set
            {
                _backOfficeKey = value;
            }
        }
}
}
