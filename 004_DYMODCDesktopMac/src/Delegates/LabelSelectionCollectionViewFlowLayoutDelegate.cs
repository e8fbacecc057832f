namespace DYMO.DCDesktop.Mac.Delegates
{
    /// <summary>
    /// Flow-layout delegate of the label and image galleries (paper selection, recent, favourite
    /// and clip-art images): it reports selection changes as <see cref="CollectionViewChangedDelegate"/> does.
    /// </summary>
    public class LabelSelectionCollectionViewFlowLayoutDelegate : CollectionViewChangedDelegate
    {
    }
}
