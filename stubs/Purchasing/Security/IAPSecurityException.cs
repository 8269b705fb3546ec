// Stand-in for Unity IAP's receipt validation: present so the namespace exists; receipts are never validated here.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
    }
}
