using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the one full screen that is shown and a stack of popups over it.
/// </summary>
public class ScreenManager : MonoSingleton<ScreenManager>
{
    BaseRoot currentRoot;
    List<BasePopRoot> popStack = new List<BasePopRoot>();

    /// <summary>
    /// The full screen shown now; null until the first ShowScreen.
    /// </summary>
    public BaseRoot current
    {
        get { return currentRoot; }
    }

    /// <summary>
    /// Opens the popup on top of the stack. A popup already in the stack moves to the top.
    /// </summary>
    public void ShowPop(BasePopRoot pop)
    {
        // A popup opened again while its close animation runs must not be closed by it.
        pop.CancelInvoke("QuotePopRoot");
        popStack.Remove(pop);
        popStack.Add(pop);
        pop.Open();
    }

    /// <summary>
    /// Takes the popup off the stack and hides it; BasePopRoot calls this once its close animation
    /// is over.
    /// </summary>
    public void ClosePop(BasePopRoot pop)
    {
        popStack.Remove(pop);
        pop.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes the top popup through its own Close, which runs its close animation first.
    /// </summary>
    public void ClosePop()
    {
        if (popStack.Count > 0)
        {
            popStack[popStack.Count - 1].Close();
        }
    }

    /// <summary>
    /// The current screen leaves (Leave2 for the special exits, Leave otherwise) and root comes in
    /// as the new current screen.
    /// </summary>
    public void ShowScreen(BaseRoot root)
    {
        if (root == currentRoot && root.gameObject.activeSelf)
        {
            // ComeIn again while shown would replay its entrance from a shifted position.
            return;
        }
        if (currentRoot != null && currentRoot != root)
        {
            if (currentRoot.IsSpecialLeave())
            {
                currentRoot.Leave2();
            }
            else
            {
                currentRoot.Leave();
            }
        }
        currentRoot = root;
        root.ComeIn();
    }
}
