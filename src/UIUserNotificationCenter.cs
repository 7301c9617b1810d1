/*
 * Defines int-backed enums for notification activation, behavior, context, action options and
 * category options. Each one numbers its members from zero in declaration order, so reordering or
 * inserting a member changes the values of the later members.
 */
using UnityEngine;

public enum UIUserNotificationActivationMode : int{
    UIUserNotificationActivationModeForeground,
    UIUserNotificationActivationModeBackground
}

public enum UIUserNotificationActionBehavior : int{
    UIUserNotificationActionBehaviorDefault,
    UIUserNotificationActionBehaviorTextInput
}

public enum UIUserNotificationActionContext : int{
    UIUserNotificationActionContextDefault,
    UIUserNotificationActionContextMinimal
}

/// <summary>
/// The three action options take the sequential values 0, 1 and 2.
/// </summary>
public enum UNUserNotificationAction : int{
	UNNotificationActionOptionAuthenticationRequired,
	UNNotificationActionOptionDestructive,
	UNNotificationActionOptionForeground
}

public enum UNNotificationCategoryOptions : int{
	UNNotificationCategoryOptionNone,
	UNNotificationCategoryOptionCustomDismissAction,
	UNNotificationCategoryOptionAllowInCarPlay
}
