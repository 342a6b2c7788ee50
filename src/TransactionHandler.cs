/*
 * Handles purchase callbacks. On transaction code 101 it records and saves the transaction
 * locally, on cancel it closes popups, and on failure it shows a status dialog.
 */
using UnityEngine;

[System.Serializable]
public class TransactionHandler : MonoBehaviour
{
    [System.NonSerialized]
    public static bool isTransactionInProgress;

    public virtual void PersistTransaction(int transaction)
    {
        // Any other transaction code is ignored.
        if (transaction == 101)
        {
            AddToTransactionHash();
            string txnStr = Utility.PrepareTransactionJson();
            
            // Saves only when PrepareTransactionJson returned a non-empty string.
            if (txnStr.Length > 0)
            {
                
                Utility.SaveTransactionsLocally(txnStr);
            }
        }
    }

    public virtual void TransactionCancelled()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "ClosePopups");
    }

    public virtual void TransactionFailed(string errorMsg)
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "ShowDialog");
        // Posts ShowDialog first, then sends the message with ";0" appended.
        NotificationCenter.DefaultCenter().PostNotification(this, "ShowStatusDialog", errorMsg + ";0");
    }

    public virtual void AddToTransactionHash()
    {
    }
}
