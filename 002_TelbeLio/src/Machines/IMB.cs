using System;
using TelbeLio.Models;

namespace TelbeLio.Machines
{
    public interface IMB
    {
        Tuple<bool, string, MBReference> RequestPayment(double transactionAmount, object transaction, bool showMessages = true);

        Tuple<bool, string, DateTime?> RequestPaymentStatus(MBReference reference, decimal amount);
    }
}
