/*
 * Keeps a sprite covering the main camera's view. It runs each frame after Update has moved the
 * camera.
 */
using UnityEngine;

namespace UI
{
    [RequireComponent(typeof (SpriteRenderer))]
    public class FullScreenSpriteRenderer : MonoBehaviour
    {
        private Vector2 _initialScale;
        private SpriteRenderer _spriteRenderer;

        // Use this for initialization
        private void Start()
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
            _initialScale = transform.localScale;
        }

        // LateUpdate is called after Update each frame
        private void LateUpdate()
        {
            var cameraHeight = Camera.main.orthographicSize*2;
            var cameraSize = new Vector2(Camera.main.aspect*cameraHeight, cameraHeight);
            var spriteSize = _spriteRenderer.sprite.bounds.size;
            var scale = transform.localScale;
            // Scales by the view's longer side, so the sprite spans it. For example, a 16 x 10
            // view and a sprite 4 units wide multiply the initial scale by 4.
            if (cameraSize.x >= cameraSize.y)
            {
                scale = _initialScale*cameraSize.x/spriteSize.x;
            }
            else
            {
                scale = _initialScale*cameraSize.y/spriteSize.y;
            }

            // Keeps the sprite centred on the camera, offset 11 units along z.
            transform.position = Camera.main.transform.position + new Vector3(0, 0, 11);
            transform.localScale = scale;
        }
    }
}
