/*
 * Acts as a static event hub that lets game code ask for platform actions. Each method raises its
 * event only when a handler is subscribed, and otherwise returns without effect.
 */
using System;


namespace CysaTix.CrazyOwl 
{
	public static  class NavTasks
	{
		public static event Action<string> OnNavigateTo;
		public static event Action<string> OnShowMyApps;
		public static event Action OnRateApp;		
		public static event Action<string> OnShareStatus;

		public static void ShowMyApps (string search)
		{
			if (OnShowMyApps != null)
				OnShowMyApps (search);
		}
		
		public static void RateThisApp ()
		{
			if (OnRateApp != null)
				OnRateApp ();
			// This runs whether or not a handler exists, so the review prompt stops after any rate
			// request.
			ReviewBugger.DidReview ();
		}
		
		public static void NavigateTo (string uri)
		{
			if (OnNavigateTo != null)
				OnNavigateTo (uri);
		}

		public static void SendEmail (string address, string subject)
		{
		}

		public static void ShareStatus(string sharedContent)
		{
			if (OnShareStatus != null) {
				OnShareStatus(sharedContent);
			}
		}
	}
}
