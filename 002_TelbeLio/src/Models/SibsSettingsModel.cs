/*
 * Stores the base address and relative paths for the service calls, along with the list of
 * per-workstation rows. Each path has a default and can be overwritten with any string.
 */
using System.Collections.Generic;

namespace TelbeLio.Models
{
    public class SibsSettingsModel
    {
        /// <summary>
        /// The base has no scheme and ends in a slash, while the relative paths have no leading
        /// slash. Joining base and path by plain concatenation therefore gives exactly one slash
        /// between them, and changing either side can double or drop that slash.
        /// </summary>
        private string _endpoint = "internet.tpa.sibs.pt/api/v2/";

        private string _endpointAuth = "authentication/device";

        private string _endpointMultibancoGenerate = "multibanco/references";

        /// <summary>
        /// This path ends in a slash, unlike the generate path, so an id appended to it joins
        /// directly.
        /// </summary>
        private string _endpointMultibancoCheck = "multibanco/checkout/";

        /// <summary>
        /// Grid is a public field that starts empty. It can be replaced or set to null, since no
        /// property guards it.
        /// </summary>
        public List<SibsGridModel> Grid = new List<SibsGridModel>();

        public string Endpoint
        {
            get
            {
                return _endpoint;
            }
            set
            {
                _endpoint = value;
            }
        }

        public string EndpointAuth
        {
            get
            {
                return _endpointAuth;
            }
            set
            {
                _endpointAuth = value;
            }
        }

        public string EndpointMultibancoGenerate
        {
            get
            {
                return _endpointMultibancoGenerate;
            }
            set
            {
                _endpointMultibancoGenerate = value;
            }
        }

        public string EndpointMultibancoCheck
        {
            get
            {
                return _endpointMultibancoCheck;
            }
            set
            {
                _endpointMultibancoCheck = value;
            }
        }
}
}
