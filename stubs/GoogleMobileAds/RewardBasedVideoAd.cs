// Stand-in for the Google Mobile Ads SDK's rewarded video: it shows nothing. An ad is reported
// loaded once requested; shown, it opens and closes unwatched, so no reward is reported, unless a
// test's own call (FinishNextView) makes that one view report a finished watch.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class Reward : EventArgs
	{
		public string Type = "";
		public double Amount;
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message = "";
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

		bool loaded;
		bool finishNext;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		/// <summary>A test's own call: the next view shown is watched to the end.</summary>
		public void FinishNextView() { finishNext = true; }

		public void LoadAd(AdRequest request, string adUnitId)
		{
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			if (finishNext)
			{
				finishNext = false;
				OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
			}
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}
