/*
 * Counts launches in Settings.NumOfRuns to decide when to ask the user for a rating. A value of -1
 * means the review is considered done, and counting then stops. PromptUser shows a Yes/Later box,
 * and its callback either rates the app or resets the count.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;

namespace CysaTix.CrazyOwl
{
    public static class ReviewBugger
    {
        private const int numOfRunsBeforeFeedback = 10;

        public static void CheckNumOfRuns()
        {
            int numOfRuns = Settings.NumOfRuns;
            
            // alreay been asked about review, so we return
            if (numOfRuns == -1)
            {
                return;
            }

            // For example, a stored 10 becomes 11, and IsTimeForReview then returns true.
            Settings.NumOfRuns = ++numOfRuns;
        }

        public static void DidReview()
        {
            Settings.NumOfRuns = -1; 
        }

        public static bool IsTimeForReview()
        {
            // The value -1 also gives false here, so a finished review never prompts again.
            if(Settings.NumOfRuns <= numOfRunsBeforeFeedback)
            {
                return false;
            }

            return true;
            
        }

        public static void PromptUser()
        {
            string title      = "Do you like this app?";
            string message    = "Your ratings and reviews encourage us to keep releasing updates for this app. Would you like to rate Crazy Owl now?";
            string[] butLabel = { "Yes", "Later" };
            // Button index 1 ("Later") is the default, and the callback receives the index that
            // was chosen.
            Guide.BeginShowMessageBox(title, message, butLabel,1, MessageBoxIcon.Warning, OnMessageBoxClosed, null);
        }

        private static void OnMessageBoxClosed(IAsyncResult ar)
        {
            var chosenButton = Guide.EndShowMessageBox(ar);
	        // If no index comes back, the counter is left unchanged.
	        if (chosenButton.HasValue)
	        {
	            switch (chosenButton.Value)
	            {
		            case 0:
                        // User clicked "Yes"
		                NavTasks.RateThisApp();
		                break;
                    // Resetting to 0 means eleven more CheckNumOfRuns calls are needed before
                    // IsTimeForReview returns true again.
                    case 1:
                        // User clicked "Later"
                        Settings.NumOfRuns = 0;
		                break;
		            case 2:
		                DidReview();
		                break;
	            }
	        }
        }
    }
}
