/*
 * Checks how DAO.Prefs.Purchasing reads stored purchase state. Nothing stored, raw values written
 * around its writers, an expired subscription and a trial with zero tickets must all count as not
 * valid. The constructor clears stored prefs so each case starts from an empty store.
 */
using Game.Tests.Framework;
using Xunit;
using ZennoVik;
using Prefs = PreviewLabs.PlayerPrefs;
using Purchasing = DAO.Prefs.Purchasing;
using Status = Models.Common.Purchasing.Status;

namespace Game.Tests.Game
{
	/// <summary>
	/// The stored purchase state only through DAO.Prefs.Purchasing's own writers; no state written
	/// here is a paid or trial one.
	/// </summary>
	public class PurchasingTests : FrameworkTest
	{
		public PurchasingTests()
		{
			DAO.Prefs.Base.Clear();
		}

		[Fact]
		public void NothingStoredIsUnauthorized()
		{
			Assert.Equal(Status.Unauthorized, Purchasing.GetStatus());
			// -1 marks an absent or rejected value for both the expiry and the ticket count.
			Assert.Equal(-1, Purchasing.GetExpireTimestamp());
			Assert.Equal(-1, Purchasing.GetTicketRemain());
			Assert.False(Purchasing.IsValidStatus());
		}

		[Fact]
		public void ATamperedValueReadsAsUnauthorized()
		{
			Purchasing.PutStatus(Status.NoSubscription);
			Purchasing.PutExpireTimestamp(0);
			Purchasing.PutTicketRemain(0);
			Assert.Equal(Status.NoSubscription, Purchasing.GetStatus());

			// These keys are written straight through PlayerPrefs, bypassing Purchasing's writers;
			// every read afterwards is expected to reject them.
			Prefs.SetString("PURCHASING_STATUS", ((int)Status.Subscription).ToString());
			Prefs.SetString("PURCHASING_EXPIRE_TIMESTAMP", "4102444800");
			Prefs.SetString("PURCHASING_TICKET_REMAIN", "99");

			Assert.Equal(Status.Unauthorized, Purchasing.GetStatus());
			Assert.Equal(-1, Purchasing.GetExpireTimestamp());
			Assert.Equal(-1, Purchasing.GetTicketRemain());
			Assert.False(Purchasing.IsValidStatus());
		}

		[Fact]
		public void ASubscriptionPastItsExpiryIsNotPurchased()
		{
			Purchasing.PutStatus(Status.Subscription);
			// Sixty seconds in the past: the status still reads Subscription, but IsPurchased is
			// false.
			Purchasing.PutExpireTimestamp(System.DateTime.Now.UnixTimestamp() - 60);

			Assert.Equal(Status.Subscription, Purchasing.GetStatus());
			Assert.False(Purchasing.IsPurchased());
			Assert.False(Purchasing.IsValidStatus());
		}

		[Fact]
		public void ATrialNeedsTickets()
		{
			Purchasing.PutStatus(Status.FreeTrial);
			Purchasing.PutTicketRemain(0);

			Assert.Equal(Status.FreeTrial, Purchasing.GetStatus());
			Assert.Equal(0, Purchasing.GetTicketRemain());
			Assert.False(Purchasing.IsFreeTrial());
			Assert.False(Purchasing.IsValidStatus());
		}
	}
}
