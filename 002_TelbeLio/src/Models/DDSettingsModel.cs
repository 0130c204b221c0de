/*
 * Groups settings into one object: two document lists, a provider string, and general, Easypay and
 * Ifthenpay sections. Each list and section is created when the instance is built, so they are
 * non-null unless a setter assigns null.
 */
using SmartFramework.Sage50c.Models;
using System.Collections.Generic;

namespace TelbeLio.Models
{
    public class DDSettingsModel
    {
        /// <summary>
        /// Public fields, not properties; both lists start empty and are separate instances.
        /// </summary>
        public List<GeneralSettingsDocumentsModel> Documents = new List<GeneralSettingsDocumentsModel>();
        public List<GeneralSettingsDocumentsModel> DocumentsRefunds = new List<GeneralSettingsDocumentsModel>();

        /// <summary>
        /// The only member with no initializer, so Provider is null on a new instance.
        /// </summary>
        private string _Provider;

        private GeneralSettingsModel _General = new GeneralSettingsModel();

        private EasypaySettingsModel _Easypay = new EasypaySettingsModel();
        // IFTHENPAY
        private IfthenpaySettingsModel _Ifthenpay = new IfthenpaySettingsModel();

        public DDSettingsModel()
        {
        }

        public string Provider { get => _Provider; set => _Provider = value; }
        public GeneralSettingsModel General
        {
            get => _General;
            set => _General = value;
        }

        public EasypaySettingsModel Easypay
        {
            get { return _Easypay; }
            set { _Easypay = value; }
        }

        public IfthenpaySettingsModel Ifthenpay
        {
            get
            {
                return _Ifthenpay;
            }
            set
            {
                _Ifthenpay = value;
            }
        }
    }
}
