/*
 * Stretches the object's sprite to fill the screen once, when the component starts, and centres it
 * on its parent.
 */
using UnityEngine;

namespace DORVARA.AdSDK
{
    public class AdBackgroundController : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            ChangeBackGroudFrame();
        }
        // Update is called once per frame
        void Update()
        {

        }
        void ChangeBackGroudFrame()
        {
            // This object needs a SpriteRenderer with a sprite, and the sizes are read from the
            // whole texture rather than the sprite's rect.
            SpriteRenderer renderer = gameObject.transform.GetComponent<SpriteRenderer>();
            Sprite sprite = renderer.sprite;
            Texture2D texture = sprite.texture;
            int screenWidth = Screen.width;
            int screenHeight = Screen.height;
            int textureW = texture.width;
            int textureH = texture.height;
            Vector3 scale = gameObject.transform.localScale;
            // Multiplies the existing scale by screen pixels per texture pixel, so a 1920-wide
            // screen and a 960-wide texture double scale.x.
            scale.x = scale.x * ((float)screenWidth / textureW);
            scale.y = scale.y * ((float)screenHeight / textureH);
            gameObject.transform.localScale = scale;
            Vector3 position = gameObject.transform.localPosition;
            // Only x and y are zeroed, so local z depth is kept.
            position.x = 0;
            position.y = 0;
            gameObject.transform.localPosition = position;
        }

    }
}
