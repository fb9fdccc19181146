using UnityEngine;

/// <summary>
/// Set up by an infinite scroller on the items it creates and reuses.
/// </summary>
public interface IInfiniteScrollSetup
{
    /// <summary>All items have been created.</summary>
    void OnPostSetupItems();

    /// <summary>An item has been (re)placed to show entry itemCount.</summary>
    void OnUpdateItem(int itemCount, GameObject obj);
}
