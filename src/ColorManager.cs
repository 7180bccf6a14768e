using PelbeLor.Library.Unity;
using UnityEngine;


/// <summary>
/// 게임의 오브젝트 색상을 관리합니다.
/// </summary>
public class ColorManager : TMonoSingleton<ColorManager>
{
    /// <summary>
    /// 현재 게임 전체 색상.
    /// </summary>
    private Color m_color;

    /// <summary>
    /// 현재 색상 입력 중인 키보드.
    /// </summary>
    private TouchScreenKeyboard m_keyboard;

    public float r = 255;

    public float g = 255;

    public float b = 255;

    private void Start()
    {
    }

    private void Update()
    {
        // 키보드 입력이 끝났을 때
        if (!TouchScreenKeyboard.visible && m_keyboard != null)
        {
            // 입력 결과 생성.
            string[] input = m_keyboard.text.Split(' ');
            int r, g, b;

            // Parsed as integers and stored as 0–255 channel values; SetColor divides them by 255
            // to get Unity's 0–1 range. Text that does not give three integers keeps the colour.
            if (3 <= input.Length && int.TryParse(input[0], out r) && int.TryParse(input[1], out g) && int.TryParse(input[2], out b))
            {
                this.r = r;
                this.g = g;
                this.b = b;

                // 색상 설정
                SetColor(this.r, this.g, this.b);
            }
            // Cleared after the text is parsed, so isFinishInput stays false until the new
            // colour is in place, and cleared either way, so the input always finishes.
            m_keyboard = null;
        }
    }

    #region function

    /// <summary>
    /// 초기화.
    /// </summary>
    public override void Initialize()
    {
        // 키보드 선언 초기화
        m_keyboard = null;

        // 기본 색상 설정.
        m_color = new UnityEngine.Color(r / 255f, g / 255f, b / 255f);

        // 전체 씬에서 유지.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// 색상 입력이 끝났는지를 확인합니다.
    /// </summary>
    /// <returns>색상 입력 여부.</returns>
    public bool isFinishInput()
    {
        // True whenever no keyboard is open, including before InputColor has ever been called.
        return null == m_keyboard;
    }

    /// <summary>
    /// 키보드를 통한 색상을 입력합니다.
    /// </summary>
    public void InputColor()
    {
        // Pre-fills the keyboard with the current channels separated by single spaces, the same
        // format Update splits on.
        m_keyboard = TouchScreenKeyboard.Open(r.ToString() + " " + g.ToString() + " " + b.ToString());
    }

    /// <summary>
    /// 랜덤 색상을 생성합니다.
    /// </summary>
    public void RandomColor()
    {
        // Random.Range with int arguments excludes the upper bound, so each channel is 0–254 and
        // the result is never pure white.
        m_color = new UnityEngine.Color(UnityEngine.Random.Range(0, 255) / 255f, 
                                        UnityEngine.Random.Range(0, 255) / 255f, 
                                        UnityEngine.Random.Range(0, 255) / 255f);
    }

    /// <summary>
    /// 현재 색상을 설정합니다.
    /// </summary>
    /// <param name="r">R 요소</param>
    /// <param name="g">G 요소</param>
    /// <param name="b">B 요소</param>
    public void SetColor(float r,  float g, float b)
    {
        // Example: (255, 128, 0) becomes roughly (1.0, 0.502, 0.0).
        SetColor(new Color(r / 255f, g / 255f, b / 255f));
    }

    /// <summary>
    /// 현재 색상을 설정합니다.
    /// </summary>
    /// <param name="color">색상.</param>
    public void SetColor(Color color)
    {
        // Stores the colour only; objects that already had ApplyColor called keep their old colour
        // until it is called again.
        m_color = color;
    }

    /// <summary>
    /// 해당 오브젝트의 색상을 변경합니다.
    /// </summary>
    /// <param name="obj">색상을 바꾸고 싶은 오브젝트.</param>
    public void ApplyColor(GameObject obj)
    {
        // An object may have a SpriteRenderer, a GUIText, both or neither; each one found gets the
        // colour.
        SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
        if (null != sprite)
        {
            sprite.color = m_color;
        }

        GUIText text = obj.GetComponent<GUIText>();
        if (null != text)
        {
            text.color = m_color;
        }
    }
    #endregion /* function */
}
