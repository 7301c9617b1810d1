// The namespace that CurrencyUtility imports; none of its types has a caller here.
namespace TelraTia.UnityIAP.DateAndTime
{
}
