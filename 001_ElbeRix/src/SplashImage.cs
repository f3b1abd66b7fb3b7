using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Android起動時に表示するスプラッシュ用イメージ
/// </summary>
public class SplashImage : MonoBehaviour {
    [SerializeField]
    private Image image;

    /// <summary>singleton</summary>
    private static SplashImage instance = null;

    /// <summary>
    /// 消去メソッド
    /// </summary>
    public static void Delete() {
        if( instance != null ) {
            // Does nothing if no splash has registered yet.
            Destroy( instance.gameObject );
        }
    }

    private void Awake() {
        // Keeps the splash alive through the Boot scene's load until Delete is called.
        DontDestroyOnLoad( gameObject );

        image.sprite = Resources.Load<Sprite>( "AndroidSplashImage" );

        instance = this;
    }

    private void Start() {
        // Loads build index 1 from Start, so Awake has already set the sprite.
        SceneManager.LoadScene( (int)SceneName.Boot );
    }
}
