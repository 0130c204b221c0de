using System;
using TelbeLio.Models;

namespace TelbeLio.Machines
{
    public interface IPBL
    {
        Tuple<bool, string, PBLReference> RequestPayment(double transactionAmount, object transaction, bool showMessages = true);

        Tuple<bool, string, DateTime?> RequestPaymentStatus(PBLReference reference, decimal amount);
    }
}
