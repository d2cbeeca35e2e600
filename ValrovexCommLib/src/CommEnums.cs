using System;

namespace Valrovex.CommLib
{
    /// <summary>
    /// Kind of a comm error reported through CommErrorManager.
    /// </summary>
    public enum CommErrorType
    {
        CannotLogin,
        UploadImages,
        MajCardDataMajor,
        MajCardDataMinor,
        EB_Login,
        EB_UnkTask
    }

    /// <summary>
    /// Outcome of an eBay call as EbayApiResultManager classifies it. One reply can carry several
    /// errors, so the values combine.
    /// </summary>
    [Flags]
    public enum eBaySpecialError
    {
        None = 0,
        Warning = 1,
        GenericError = 2,
        HttpError = 4,
        EbayInternalError = 8,
        UUIDAlreadyUsed = 16,
        ItemEnded = 32,
        ItemNotFound = 64,
        ItemIsActive = 128
    }

    /// <summary>
    /// The listing operation an LMS feed task carries.
    /// </summary>
    public enum EbcOperationType
    {
        AddFixed,
        AddAuction,
        ReviseFixed,
        ReviseAuction,
        RelistFixed,
        RelistAuction,
        EndFixed,
        EndAuction
    }

    /// <summary>
    /// The seller's list that GetListingStatus pages through.
    /// </summary>
    public enum EB_ListingType
    {
        ActiveList,
        SoldList,
        UnsoldList
    }

    /// <summary>
    /// The seller's answer to a buyer's offer (eBayOffer.Answer); no answer is named yet.
    /// </summary>
    public enum eBayOfferAnswer
    {
    }
}
