namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enumeration for for specifying which actions should be included in an element when the element is converted to a derived element
    /// </summary>
    public enum ActionCombinationType
    {
        CreateRetrieveUpdateDelete,
        CreateRetrieveUpdate,
        CreateRetrieve,
        CreateRetrieveDelete,
        Retrieve,
        RetrieveUpdate,
        RetrieveUpdateDelete,
        RetrieveDelete
    }
}
