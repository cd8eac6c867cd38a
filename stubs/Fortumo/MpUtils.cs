// Stands in for the carrier-billing payment SDK (namespace mp): a payment request, its response and
// MpUtils. Billing answers not billed: every MakePayment is answered with MessageStatus.Failed, so
// nothing is bought. MessageStatus and ProductType are the project's own
// (src/Framework/CommonTypes.cs).
using System;
using System.Collections.Generic;

namespace mp
{
	public class PaymentRequest
	{
		public string serviceId { get; set; }
		public string appSecret { get; set; }
		public string productName { get; set; }
		public string displayString { get; set; }
		public string priceAmount { get; set; }
		public string priceCurrency { get; set; }
		public ProductType productType { get; set; }
	}

	public class PaymentResponse
	{
		public MessageStatus billingStatus { get; private set; }
		public string productName { get; private set; }

		internal PaymentResponse(MessageStatus status, string name)
		{
			billingStatus = status;
			productName = name;
		}
	}

	/// <summary>
	/// A payment is answered through a broadcast message: MakePayment leaves one waiting,
	/// PullBroadcastMessageId hands out its id, QueryPaymentResponse gives its response once.
	/// </summary>
	public static class MpUtils
	{
		private static long mLastMessageId = 0;
		private static Queue<long> mWaitingIds = new Queue<long>();
		private static Dictionary<long, PaymentResponse> mResponses = new Dictionary<long, PaymentResponse>();

		public static void MakePayment(PaymentRequest request)
		{
			mLastMessageId++;
			mResponses[mLastMessageId] = new PaymentResponse(MessageStatus.Failed, request.productName);
			mWaitingIds.Enqueue(mLastMessageId);
		}

		/// <summary>
		/// The id of the next waiting payment answer, or 0 when there is none.
		/// </summary>
		public static long PullBroadcastMessageId()
		{
			if (mWaitingIds.Count > 0)
			{
				return mWaitingIds.Dequeue();
			}
			return 0;
		}

		/// <summary>
		/// Calls back with the answer for the message id (null for an unknown id) and forgets it, so
		/// an answer is given only once.
		/// </summary>
		public static void QueryPaymentResponse(long messageId, Action<PaymentResponse> callback)
		{
			PaymentResponse response;
			if (mResponses.TryGetValue(messageId, out response))
			{
				mResponses.Remove(messageId);
			}
			callback(response);
		}
	}
}
