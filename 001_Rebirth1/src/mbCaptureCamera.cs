/*
 * Saves the camera's render texture as a PNG with a soft round mask. On any click, it copies the
 * target texture into a Texture2D, clears pixels outside a ring, fades alpha across the ring and
 * writes the file. Start sizes the Texture2D from targetTexture, so the camera must have one by
 * then.
 */
using UnityEngine;
using Rebirth1.Duel;
using Common = Rebirth1.Duel.Common;

public class mbCaptureCamera : MonoBehaviour
{
    Texture2D m_Tex2d = null;
    public string m_OutputFileName = null;
    public Texture2D m_BackTexture = null;
    public string m_OutputDirectory = @"../../tools/MateriaThumbnail/temporary";

    void Start()
    {
        if( camera == null )
        {
            return;
            // アタッチ先カメラがセットされていない
        }

        m_Tex2d = new Texture2D(
                camera.targetTexture.width,
                camera.targetTexture.height,
                TextureFormat.RGBA32,
                false
        );

    }

    void Update()
    {
        if( camera == null )
        {
            return;
        }

        if( camera.targetTexture == null )
        {
            return;
        }
        
        if( Common.anywhereClick() )
        {
            capture();
        }
    }

    void OnPreRender()
    {
        if( camera == null )
        {
            return;
        }

        if( camera.targetTexture == null )
        {
            return;
        }
    }


    void OnPostRender()
    {
        if( camera == null )
        {
            return;
        }

        if( camera.targetTexture == null )
        {
            return;
        }
    }

    /// <summary>
    /// ReadPixels copies from the active render texture, which is why the camera's target is made
    /// active first.
    /// </summary>
    void capture()
    {
        // カメラに写っている「背景」を取得 
        RenderTexture.active = camera.targetTexture;

        // レンダーテクスチャをTexture2Dに書き込む
        m_Tex2d.ReadPixels( new Rect( 0, 0, camera.targetTexture.width, camera.targetTexture.height ), 0, 0 );  // RenderTexture -> Texture2D
        m_Tex2d.Apply();

        // 丸く切りとる
        int w = m_Tex2d.width;
        int h = m_Tex2d.height;
        int center_x = w / 2;
        int center_y = h / 2;        
        // Radii scale with half the width. For w = 128 the center is 64, BORDER is 40 and KAINUKI
        // is 20: pixels within 40 px stay, pixels beyond 60 px are cleared, and those between
        // fade.
        int BORDER = (int)( center_x * 0.625f );
        int KAINUKI = (int)( center_x * 0.3125f );

        for( int x=0; x < w; ++x)
        {
            for( int y=0; y < h; ++y)
            {
                Color c = m_Tex2d.GetPixel(x, y);
                // Squared distance from the center, compared against squared radii so pixels
                // inside or past the ring need no square root.
                int dis = (x - center_x)*(x - center_x) + (y - center_y)*(y - center_y);
                // 画像左下を原点に考える 
                if( dis > BORDER*BORDER )
                {
                    if( dis > (BORDER+KAINUKI)*(BORDER+KAINUKI) )
                    {
                        m_Tex2d.SetPixel(x, y, Color.clear);

                         continue;
                    }

                    // Fade goes from 1 at BORDER to 0 at BORDER + KAINUKI. At distance 50 with the
                    // radii above, it is 1 - 10 / 20 = 0.5, which halves alpha.
                    float se = 1f - (Mathf.Sqrt(dis)-BORDER) / (KAINUKI);
                    c.a *= se;
                    if( c.a < 0 )
                    {
                        c.a = 0;
                    }

                    if( c.a > 1 )
                    {
                        c.a = 1;
                    }

                    m_Tex2d.SetPixel(x, y, c);
                }

            }
        }

        // ファイル書き込み
        byte[] png_data = m_Tex2d.EncodeToPNG();

        // Written as m_OutputFileName.png under m_OutputDirectory, joined with a backslash; the
        // directory must already exist.
        System.IO.BinaryWriter w2 = new System.IO.BinaryWriter( System.IO.File.OpenWrite(m_OutputDirectory + @"\" + m_OutputFileName + ".png"));
        w2.Write(png_data);
        w2.Close();
    }


    /// <summary>
    /// Returns true for pixels to cut: those outside x 4 to 124 or y 3 to 123, or beyond any of the
    /// four diagonal corner lines. For example, (10, 10) is cut because 10 &lt;= -10 + 22, while
    /// (64, 64) is kept.
    /// </summary>
    bool checkCut( int x, int y )
    {
        // 辺は切り取り
        if( x < 4 )
        {
            return true;
        }

        if( x >= (125) )           // 長さは画像から画素を数える。  
        {
            return true;
        }

        if( y < 3 )
        {
            return true;
        }

        if( y >= (124) ) 
        {
            return true;
        }


        // 斜めは①ｙ＝-ｘ＋22 と  ②ｙ＝ｘ＋112
        // ③ｙ＝ｘ-107と ④ｙ＝   -ｘ＋242
        if( y <= (-x + 22) )
        {
            return true;
        }

        if( y >= (x + 112) )
        {
            return true;
        }
        
        if( y <= (x - 107) )
        {
            return true;
        }

        if( y >= (-x + 242) )
        {
            return true;
        }

        return false;
    }
}
