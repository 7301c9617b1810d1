// ------------------------------------------------------------------------
// Data object for the Photos activity: the background and the character
// sticker of the dog's photo shoot, which its wishes avoid.
// ------------------------------------------------------------------------
public class PhotosActivityData : ActivityData
{
    public PhotosActivityData() : this( string.Empty )
    {
    }

    public PhotosActivityData( string serialization ) : base( PuppyPalaceEnums.eActivity.PHOTOS, serialization )
    {
    }

    public PuppyPalaceEnums.ePhotoBackgroundsProps BackgroundId { get; set; }

    public PuppyPalaceEnums.ePhotoBackgroundsProps CharacterStickerId { get; set; }
}
