/*
 * Purchase outcome states and iOS transaction error codes; the error codes are numbered 0 to 5, so
 * integers map directly.
 */
using UnityEngine;
using System.Security.Cryptography;

public enum InAppPurchaseState
{
    Purchased,
    Failed,
    Deferred,
    Restored
}

public enum IOSTransactionErrorCode
{
    SKErrorUnknown = 0,
	SKErrorClientInvalid = 1,
	SKErrorPaymentCancelled = 2,
	SKErrorPaymentInvalid = 3,
	SKErrorPaymentNotAllowed = 4,
    SKErrorStoreProductNotAvailable = 5
}
