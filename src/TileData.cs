using UnityEngine;

// marks a level tile
public class TileData : MonoBehaviour {
}
