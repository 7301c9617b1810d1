// ------------------------------------------------------------------------
// Data object for the Toys activity
// ------------------------------------------------------------------------
public class ToysActivityData : ActivityData
{
    /// <summary>
    /// Chains to the serialization constructor with an empty string, so both constructors go
    /// through the same base setup.
    /// </summary>
    public ToysActivityData() : this( string.Empty ) 
    { 
    }

    /// <summary>
    /// Fixes the activity to TOYS and hands the serialization string to the base class unchanged.
    /// </summary>
    public ToysActivityData( string serialization ) : base( PuppyPalaceEnums.eActivity.TOYS, serialization )
    {
    }
}
