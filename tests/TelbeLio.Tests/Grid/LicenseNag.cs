using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TelbeLio.Tests.Grid
{
    internal static class LicenseNag
    {
        private static readonly HashSet<Form> _seen = new HashSet<Form>();

        public static int Shown
        {
            get { return _seen.Count; }
        }

        public static T Dismissing<T>(Func<T> action)
        {
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    var nag = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "LicenseDialog" && f.Visible);
                    if (nag != null && _seen.Add(nag))
                    {
                        nag.AcceptButton.PerformClick();
                    }
                };
                timer.Start();
                return action();
            }
        }
    }
}
