/*
 * Serializable record of one purchase transaction: product identifier, transaction id, a
 * Base64-encoded receipt string and a reward amount. There is no constructor, so the strings are
 * null and the reward is 0 until their setters run.
 */
using System;

[Serializable]
public class Transaction {

    private String productIdentifier;
    private String transactionId;
    private String base64EncodedTransactionReceipt;
    private int rewardAmount;
        
        
        	public virtual void SetProductIdentifier(String productIdentifier) {

            this.productIdentifier = productIdentifier;
        }

        public virtual String GetProductIdentifier() {

            return this.productIdentifier;
        }


        public virtual void SetTransactionId(String transactionId) {

            this.transactionId = transactionId;
        }

        public virtual String GetTransactionId() {

            return this.transactionId;
        }


        /// <summary>
        /// Stores the receipt text as given; nothing here encodes, decodes or checks it.
        /// </summary>
        public virtual void SetBase64EncodedTransactionReceipt(String base64EncodedTransactionReceipt) {

            this.base64EncodedTransactionReceipt = base64EncodedTransactionReceipt;
        }

        public virtual String GetBase64EncodedTransactionReceipt() {

            return this.base64EncodedTransactionReceipt;
        }


        /// <summary>
        /// Stored without checks, so a zero or negative amount is kept.
        /// </summary>
        public virtual void SetRewardAmount(int reward) {

            this.rewardAmount = reward;
        }

        public virtual int GetRewardAmount() {

            return this.rewardAmount;
        }
    
}
