/*
 * Anchor for a wish slot; FriendWishListView parents item images here at localPositionOfWishImage.
 */
using UnityEngine;

[AddComponentMenu("MM/Wishlist/Single Wish View")]
public class SingleWishView : MonoBehaviour
{
    [HideInInspector]
    public GameObject wishImage;

    //settings
    public Vector3 localPositionOfWishImage = new Vector3(0,0,-0.4f);
}
