namespace Valrovex.Pelritix.Scanner
{
    /// <summary>
    /// What the scan screens show in their main area: both pages, one card enlarged, the corner
    /// editor over the front or back page, or the result tiles over the whole width.
    /// </summary>
    public enum CardViewMode
    {
        Global,
        Zoom,
        EditRectoCorners,
        EditVersoCorners,
        BigResults
    }

    /// <summary>
    /// How a photo is read: a photo of one card (the default, as the photo screen shows it), an
    /// existing scan of one card, a photo of a set of cards, or the whole photo corrected for
    /// perspective.
    /// </summary>
    public enum PhotoImportType
    {
        IndividualPictures,
        ExistingScans,
        PicturesOfSets,
        WholePhoto
    }

    /// <summary>
    /// The sheet-feeder scanner models the auto-feed screen sets up; none for any other.
    /// </summary>
    public enum SupportedAutoFeeders
    {
        none,
        FujitsuFi6130Z,
        PaperStreamFi6130Z,
        PaperStreamFi7030,
        PaperStreamFi7160,
        PaperStreamFi8170,
        SP1130,
        EpsonDS510
    }

    /// <summary>
    /// A card tile was clicked or one of its buttons pressed: the card's index, the side, and the
    /// action name ("Zoom", "RotLeft", "Rot180", "RotRight", "Crop", or a plain selection).
    /// </summary>
    public delegate void CallbackSelectedCardChange(int cardIndex, bool isRecto, string Action);

    /// <summary>
    /// A floating window asks its owner to hide it.
    /// </summary>
    public delegate void CallbackHideForm();
}
