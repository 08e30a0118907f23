/// <summary>
/// A node of a tree whose children are kept in order as a linked list of siblings.
/// </summary>
public class BasicTree<T> where T : BasicTree<T>
{
    /// <summary>
    /// The first child, or null when the node has none.
    /// </summary>
    public T FirstChild
    {
        get { return mFirstChild; }
    }

    /// <summary>
    /// The next child of this node's parent, or null for the last one.
    /// </summary>
    public T NextSibling
    {
        get { return mNextSibling; }
    }

    /// <summary>
    /// Adds the node as the last child.
    /// </summary>
    public void PushBack( T child )
    {
        if ( mLastChild == null )
        {
            mFirstChild = child;
        }
        else
        {
            mLastChild.mNextSibling = child;
        }
        mLastChild = child;
    }

    /// <summary>
    /// Drops all the children, so the node can be given new ones.
    /// </summary>
    public void RemoveChildren()
    {
        mFirstChild = null;
        mLastChild = null;
    }

    // Data
    private T mFirstChild;
    private T mLastChild;
    private T mNextSibling;
}
