/*
 * Hosts the game in an Android launcher activity and carries out the platform actions that the
 * shared game code requests. OnCreate subscribes handlers to the static NavTasks events and to
 * SceneManager.SceneChanged, and OnDestroy removes them again. The screen is a RelativeLayout
 * holding the game view with an ad banner pinned to the bottom right. The banner's right margin
 * changes with the current scene.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Microsoft.Xna.Framework;
using CysaTix.XNAEngine;
using CysaTix.CrazyOwl;
using Android.Views;
using Android.Widget;
using Com.Google.Ads ;
using Xamarin.Social;
using Xamarin.Social.Services;

namespace CrazyOwl
{
	[Activity (Label = "Crazy Owl", 
		MainLauncher = true, 
		Icon = "@drawable/icon", 
		Theme = "@style/Theme.Splash",
		AlwaysRetainTaskState = true,
		LaunchMode = LaunchMode.SingleInstance,
		ScreenOrientation = ScreenOrientation.SensorPortrait,
		ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard) 
	]
	public class Activity1 : AndroidGameActivity
	{
		Game1 _g;
		AdView _adView; 
		/// <summary>
		/// Kept as a field so SceneManager_SceneChanged can change the margins and assign the same
		/// object back to the banner.
		/// </summary>
		RelativeLayout.LayoutParams _adViewLayoutParams;
		static readonly FacebookService _facebook = new FacebookService () { ClientId = "YOUR_FACEBOOK_APP_ID" };

		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			// Every handler added here must be removed in OnDestroy, because static events would
			// otherwise keep this activity reachable and keep calling it.
			NavTasks.OnRateApp +=  NavTasks_OnRateApp;
			NavTasks.OnShowMyApps +=  NavTasks_OnShowMyApps;
			NavTasks.OnNavigateTo +=  NavTasks_OnNavigateTo;
			NavTasks.OnShareStatus +=  NavTasks_OnShareStatus;			
			SceneManager.SceneChanged +=  SceneManager_SceneChanged; 

			_adView = new AdView (this, AdSize.Banner, "YOUR_ADMOB_AD_UNIT_ID");
			// Initialize XNA framework
			Microsoft.Xna.Framework.Game.Activity = this;

			// Initialize the application view and weiring of components
			var layout = new RelativeLayout (this.BaseContext);
						   
			// Game.Activity is assigned just above so the game can find its activity from the
			// moment it is constructed.
			_g = new Game1 ();
			
			// The game view is added before the banner, so the banner is drawn on top of it.
			layout.AddView (_g.Window);
									
			SetContentView (layout);
			
			_g.Run ();

			_adView.Layout (0, 0, 0, 1);
			_adViewLayoutParams = new RelativeLayout.LayoutParams (ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			_adViewLayoutParams.AddRule (LayoutRules.AlignParentBottom);
			_adViewLayoutParams.AddRule (LayoutRules.AlignParentRight);
			// Uses the same right margin as the Menu case in SceneManager_SceneChanged.
			_adViewLayoutParams.SetMargins (0, 0, 90, 0);
			layout.AddView (_adView, _adViewLayoutParams);
			AdRequest request = new AdRequest ();
			_adView.LoadAd (request);
		}

		/// <summary>
		/// The handlers OnCreate added to the static events are removed, so a destroyed activity is
		/// neither kept alive nor called by them.
		/// </summary>
		protected override void OnDestroy ()
		{
			NavTasks.OnRateApp -= NavTasks_OnRateApp;
			NavTasks.OnShowMyApps -= NavTasks_OnShowMyApps;
			NavTasks.OnNavigateTo -= NavTasks_OnNavigateTo;
			NavTasks.OnShareStatus -= NavTasks_OnShareStatus;
			SceneManager.SceneChanged -= SceneManager_SceneChanged;
			base.OnDestroy ();
		}

		void SceneManager_SceneChanged (object sender, SceneChangedEventsArgs e)
		{
			// For example, switching to "Menu" sets the right margin to 90, and any other scene
			// name sets it to 0.
			if (e.NewScene == "Menu") {
				_adViewLayoutParams.SetMargins (0, 0, 90, 0);
			} else {
				_adViewLayoutParams.SetMargins (0, 0, 0, 0);
			}
			// Assigning the params again is what makes the view apply the changed margins.
			_adView.LayoutParameters = _adViewLayoutParams;
		}

		/// <summary>
		/// The obj argument is ignored, and the post text is built from Settings.Best. The result
		/// callback does nothing with the share outcome.
		/// </summary>
		void NavTasks_OnShareStatus (string obj)
		{
			var item = new Item {
							Text = String.Format ("My best score in Crazy Owl game is {0}!", Settings.Best)};

			item.Links.Add (new Uri ("https://play.google.com/store/apps/details?id=com.cysatix.crazyowl"));

			var intent = _facebook.GetShareUI (this, item, result => 
			                                   { });
     
			StartActivityForResult (intent, 42);
		}
		/// <summary>
		/// The string is parsed as a URI and opened with ActionView by whichever app handles it.
		/// </summary>
		void NavTasks_OnNavigateTo (string obj)
		{
			var uri = Android.Net.Uri.Parse (obj);
			var intent = new Intent (Intent.ActionView, uri);
			this.StartActivity (intent);
		}

		/// <summary>
		/// The search argument is ignored and a fixed market query is opened instead.
		/// </summary>
		void NavTasks_OnShowMyApps (string obj)
		{
			var uri = Android.Net.Uri.Parse ("market://search?q=pub:CysaTix Inc.");
			var intent = new Intent (Intent.ActionView, uri);
			this.StartActivity (intent);
		}

		void NavTasks_OnRateApp ()
		{
			var uri = Android.Net.Uri.Parse ("market://details?id=com.cysatix.crazyowl");
			var intent = new Intent (Intent.ActionView, uri);
			this.StartActivity (intent);
		}
	}
}
