/*
 * Draws outlines for the 2D colliders in the loaded scenes and lets them be shown or hidden
 * together. CreateLineRenderer collects renderers from ColliderRenedrer.CreateLineRenderer into a
 * static list. IsEnabled toggles the GameObject of every listed renderer, and DeleteLineRenderer
 * destroys them and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Collider2dVisualizationer
{
    private static List<ColliderRenedrer> _colliderRenedrerList = new List<ColliderRenedrer>();
    private static bool _isEnabled = true;

    public static bool IsEnabled
    {
        get
        {
            return _isEnabled;
        }

        set
        {
            _isEnabled = value;
            // The null checks skip entries whose GameObject was destroyed elsewhere, because Unity
            // makes destroyed objects compare equal to null.
            foreach (var colliderRenedrer in _colliderRenedrerList)
            {
                if (colliderRenedrer != null)
                {
                    colliderRenedrer.gameObject.SetActive(_isEnabled);
                }
            }
        }
    }

    /// <summary>線描画生成</summary>
    public static void CreateLineRenderer()
    {
        // FindObjectsOfType returns only active objects. Calling this again without
        // DeleteLineRenderer appends a second set of renderers for the same colliders.
        var boxCollider2dArray = Object.FindObjectsOfType<BoxCollider2D>();
        foreach (var boxCollider2d in boxCollider2dArray)
        {
            _colliderRenedrerList.AddRange(ColliderRenedrer.CreateLineRenderer(boxCollider2d));
        }

        var edgeCollider2dArray = Object.FindObjectsOfType<EdgeCollider2D>();
        foreach (var edgeCollider2d in edgeCollider2dArray)
        {
            _colliderRenedrerList.AddRange(ColliderRenedrer.CreateLineRenderer(edgeCollider2d));
        }

        var polygonCollider2dArray = Object.FindObjectsOfType<PolygonCollider2D>();
        foreach (var polygonCollider2d in polygonCollider2dArray)
        {
            _colliderRenedrerList.AddRange(ColliderRenedrer.CreateLineRenderer(polygonCollider2d));
        }

        var circleCollider2dArray = Object.FindObjectsOfType<CircleCollider2D>();
        foreach (var circleCollider2d in circleCollider2dArray)
        {
            _colliderRenedrerList.AddRange(ColliderRenedrer.CreateLineRenderer(circleCollider2d));
        }

        // Reapplies the current flag so that renderers created while the display is disabled start
        // hidden.
        IsEnabled = _isEnabled;
    }

    /// <summary>線描画削除</summary>
    public static void DeleteLineRenderer()
    {
        foreach (var colliderRenedrer in _colliderRenedrerList)
        {
            if (colliderRenedrer != null)
            {
                Object.Destroy(colliderRenedrer.gameObject);
            }
        }

        // Destroy takes effect at the end of the frame, but the list is cleared now so later
        // toggles no longer touch these entries.
        _colliderRenedrerList.Clear();
    }
}
