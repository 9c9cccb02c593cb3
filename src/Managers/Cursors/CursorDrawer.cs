/*
 * Wraps Unity's Cursor.SetCursor in a component that the cursor manager places on its own camera
 * object.
 */
using UnityEngine;

namespace BRINOLIO.Managers.Cursors
{
	public class CursorDrawer : MonoBehaviour
	{
		private void Awake()
		{}

		public void SetCursor( Texture2D cursor, Vector2 offset, CursorMode mode )
		{
			Cursor.SetCursor( cursor, offset, CursorMode.Auto );
		}
	}
}
