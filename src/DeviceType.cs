/*
 * Lists device models as an enum with implicit values in declaration order, so Android is 0.
 * Inserting or reordering a member changes every later value and breaks any stored integers. The
 * order does not follow release order.
 */
using UnityEngine;

public enum DeviceType {
    Android, 
    iPhone, iPhone3G, iPodTouch1Gen, iPodTouch2Gen, iPhone3GS, 
    iPodTouch3Gen, iPodTouch4Gen, 
    iPad1Gen, 
    iPodTouch5Gen, 
    iPodTouchUnknown, 
    iPhone4, iPhone4S, 
    iPad2Gen, iPadMini1Gen, iPadMini2Gen, iPad3Gen, iPad4Gen, iPad5Gen, iPadUnknown,
    iPhone5, iPhone5s, iPhone5c,
    iPhone6, iPhone6Plus,
    iPodTouch6Gen,
    iPadMini3Gen,iPadMini4Gen,
    iPhoneUnknown,
    AppleTV,
    iPadAir2,
    iPhone6S,
    iPhone6SPlus,
    iPhone7,
    iPhone8,
    iPhoneSE1Gen,
    iPadPro10Inch1Gen,
    iPhone7Plus,
    iPhone8Plus,
    iPhoneX,
    iPadPro10Inch2Gen,
    iPadPro1Gen,
    iPadPro2Gen,
    iOSUnknown,
    Other 
}
