/*
 * Posts status-bar notifications that open an activity when tapped. Each method packs its
 * arguments into a Bundle and wraps an Intent for the target activity in a TaskStackBuilder, so
 * the target's declared parent stack sits behind it. That stack becomes a one-shot PendingIntent,
 * and the notification is built with settings read from Configurations. CreateNotification always
 * posts under one fixed id and CreateLocationNotification under another, so a new call of either
 * method replaces that method's previous notification instead of adding a second one.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Graphics;

using LanteLor.Shared.Managers;
using LanteLor.Shared.Utilities;

namespace LanteLor.Droid.Factories
{
    public class NotificationFactory
    {

        public NotificationFactory() { }

        /// <summary>
        /// NotificationService is the name handed to GetSystemService, and the result is cast to
        /// NotificationManager, so callers must pass the notification service name. notificationId
        /// reaches the tapped activity only as the NotificationId extra; it is not the id used to
        /// post.
        /// </summary>
        public static void CreateNotification(Context context, string NotificationService, string title, string subtitle, int notificationId)
        {

            Bundle valuesForActivity = new Bundle();
            valuesForActivity.PutInt("NotificationId", notificationId);
            Intent resultIntent = new Intent(context, typeof(TaskNotification));
            resultIntent.PutExtras(valuesForActivity);
            Android.Support.V4.App.TaskStackBuilder stackBuilder = Android.Support.V4.App.TaskStackBuilder.Create(context);
            stackBuilder.AddParentStack (Java.Lang.Class.FromType(typeof(TaskNotification)));
            stackBuilder.AddNextIntent(resultIntent);

            //Declaring a flag to update current PendingIntent with data
            PendingIntentFlags flag = PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent;

            // Request code 0 is shared by every call for this activity, so UpdateCurrent makes an
            // existing matching pending intent take the new extras, and a tap opens the latest
            // notification's data. OneShot lets the intent fire only once.
            PendingIntent resultPendingIntent = stackBuilder.GetPendingIntent(0, (int) flag);
            NotificationCompat.Builder builder = new NotificationCompat.Builder (context)
                                                .SetAutoCancel (true) // Automatically remove the notification when it is selected
                                                .SetContentIntent (resultPendingIntent)
                                                .SetContentTitle (title)
                                                .SetDefaults ((int)NotificationDefaults.Sound)
                                                .SetPriority (128)
                                                .SetSmallIcon (Resource.Drawable.icon)
                                                .SetTicker (Configurations.Instance.NotificationTicker)
                                                .SetLights ((int)Color.Blue, Configurations.Instance.NotificationLightOn, Configurations.Instance.NotificationLightOff)
                                                .SetContentText (subtitle);


            //Raise build notification to calling notification service
            var notificationManager = (NotificationManager)context.GetSystemService(NotificationService);
            Notification notification = builder.Build();
            // The fixed PushServiceNotificationId, not notificationId, decides which earlier
            // notification this one replaces.
            notificationManager.Notify(PushServiceNotificationId, notification);

            

        }

        /// <summary>
        /// Follows the same flow as CreateNotification, but the extras carry title, subtitle and
        /// storeId for StoreLocatorDetailsActivity, and the small icon differs.
        /// </summary>
        public static void CreateLocationNotification(Context context, string NotificationService, string title, string subtitle, int storeId)
        {

            Bundle valuesForActivity = new Bundle();
            valuesForActivity.PutString("title", title);
            valuesForActivity.PutString("subtitle", subtitle);
            valuesForActivity.PutInt("storeId", storeId);
            Intent resultIntent = new Intent(context, typeof(StoreLocatorDetailsActivity));
            resultIntent.PutExtras(valuesForActivity);
            Android.Support.V4.App.TaskStackBuilder stackBuilder = Android.Support.V4.App.TaskStackBuilder.Create(context);
            stackBuilder.AddParentStack (Java.Lang.Class.FromType(typeof(StoreLocatorDetailsActivity)));
            stackBuilder.AddNextIntent(resultIntent);

            //Declaring a flag to update current PendingIntent with data
            PendingIntentFlags flag = PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent;

            PendingIntent resultPendingIntent = stackBuilder.GetPendingIntent(0, (int)flag);
            NotificationCompat.Builder builder = new NotificationCompat.Builder (context)
                                                .SetAutoCancel (true) // Automatically remove the notification when it is selected
                                                .SetContentIntent (resultPendingIntent)
                                                .SetContentTitle (title)
                                                .SetDefaults ((int)NotificationDefaults.Sound)
                                                .SetPriority (128)
                                                .SetSmallIcon (Resource.Drawable.ic_launcher)
                                                .SetTicker (Configurations.Instance.NotificationTicker)
                                                .SetLights ((int)Color.Blue, Configurations.Instance.NotificationLightOn, Configurations.Instance.NotificationLightOff)
                                                .SetContentText (subtitle);


            //Raise build notification to calling notification service
            var notificationManager = (NotificationManager)context.GetSystemService(NotificationService);
            Notification notification = builder.Build();
            // Posted under LocationServiceNotificationId, so a push notification and a location
            // notification can be visible together, each replacing only its own kind.
            notificationManager.Notify(LocationServiceNotificationId, notification);

           

        }

        /// <summary>
        /// The two ids must differ; equal values would make each kind of notification replace the
        /// other.
        /// </summary>
        private static readonly int PushServiceNotificationId = 9999;

        private static readonly int LocationServiceNotificationId = 9998;


    }



}
