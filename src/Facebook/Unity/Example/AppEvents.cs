/*
 * Menu page that logs one Facebook app event with a description parameter when its button is
 * pressed, then logs a pointer to this app id's analytics page.
 */
namespace Facebook.Unity.Example
{
    using System.Collections.Generic;
    internal class AppEvents : MenuBase
    {
        protected override void GetGui()
        {
            if (Button("Log FB App Event"))
            {
                Status = "Logged FB.AppEvent";
                // The null second argument sends the event without a value to sum; the call takes
                // no callback, so Status is set beforehand.
                FB.LogAppEvent(
                "fb_mobile_achievement_unlocked",
                null,
                new Dictionary<string, object>() 
                { 
                    { AppEventParameterName.Description, "Clicked 'Log AppEvent' button" }
                });
                LogView.AddLog("You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
            }
        }
    }
}
