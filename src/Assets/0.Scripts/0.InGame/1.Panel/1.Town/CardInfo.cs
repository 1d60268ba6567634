/*
 * Draws a unit card (background, stars, frame and picture) and plays a two-phase evolution
 * animation. SetCardInfo picks the background tier and frame from the grade, lights the stars and
 * loads the picture; Reset returns the card to the empty state. StartEvolutionEffect sets the
 * flags and a 3x scale and blocks clicks; Update then runs ProcessEvolutionEffect each frame until
 * both phases finish and clicks are unblocked.
 */
using UnityEngine;

public class CardInfo : FFMonoBehaviour
{
    public UISprite m_background;
    public UITexture m_character;
    public UISprite m_frame;
    public UISprite m_effect;
    public UIGrid m_starGrid;

    int m_unitIndex;
    int m_grade;
    /// <summary>
    /// The main flag covers the whole effect; effect1 is the card shrinking and spinning, effect2
    /// is the overlay growing and fading.
    /// </summary>
    bool m_evolutionEffect = false;
    bool m_evolutionEffect1 = false;
    bool m_evolutionEffect2 = false;

    Vector3 m_originalScale;
    Vector3 m_evolutionScale;
    Color m_evolutionColor;
    float m_evoliutionTime = 0.0f;

    public void Update()
    {
        ProcessEvolutionEffect();
    }

    public void ShowPanel(bool show)
    {
        gameObject.SetActive(show);
    }

    void OnClick()
    {
        if (TownScene.Instance)
        {
            // A reset card has unitIndex 0, and clicking it opens nothing.
            if (m_unitIndex == 0)
                return;

            TownScene.Instance.m_bigImagePanel.OpenPanel(m_unitIndex, m_grade);
        }
    }

    public void SetCardInfo(int unitIndex, int maxGrde, int grade)
    {
        m_unitIndex = unitIndex;
        m_grade = grade;

        m_starGrid.gameObject.SetActive(true);
        // Grades 1-2 use Back1, 3-4 Back2, and 5 or more Back3.
        if (grade <= 2)
            m_background.spriteName = "Back1";
        else if (grade <= 4)
            m_background.spriteName = "Back2";
        else
            m_background.spriteName = "Back3";

        for (int i = 0; i < m_starGrid.transform.childCount; i++)
        {
            if (i < maxGrde)
            {
                m_starGrid.transform.GetChild(i).gameObject.SetActive(true);
                UISprite image = m_starGrid.transform.GetChild(i).GetComponent<UISprite>();

                // Each star child under maxGrde is shown and the first grade of them turn yellow;
                // maxGrde 5 and grade 3 give three yellow stars and two white, and any child past
                // 5 is hidden.
                if (i < grade)
                    image.color = Color.yellow;
                else
                    image.color = Color.white;
            }
            else
            {
                m_starGrid.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        m_starGrid.repositionNow = true;

        m_frame.gameObject.SetActive(true);
        // The frame name is zero-based: grade 3 uses "Frame2".
        m_frame.spriteName = string.Format("Frame{0}", grade - 1);

        m_character.gameObject.SetActive(true);

        UnitScript unitScript = ScriptManager.Instance.GetUnitScript(unitIndex);
        string imageName = Util.FindEvolutionImage(unitScript, grade);
        string path = "Textures/Chat/" + imageName;
        m_character.mainTexture = (Texture)Resources.Load(path, typeof(Texture));
    }

    public void Reset()
    {
        m_background.spriteName = "Back";
        m_character.gameObject.SetActive(false);
        m_frame.gameObject.SetActive(false);
        m_starGrid.gameObject.SetActive(false);

        m_unitIndex = 0;
        m_grade = 1;
    }

    public void StartEvolutionEffect()
    {
        SoundManager.Instance.PlayActionSound("Evolution_0");

        m_evolutionEffect = true;
        m_evolutionEffect1 = true;
        m_effect.gameObject.SetActive(true);

        // Saved so the card can return to its normal scale once the shrink ends.
        m_originalScale = this.transform.localScale;
        m_evolutionScale = new Vector3(3, 3, 3);

        transform.localScale = m_evolutionScale;
        m_evoliutionTime = 0.0f;

        // Clicks stay blocked until phase two finishes.
        UIControllManager.Instance.BlockClick(true);
    }

    public void StartStrengthenEffect()
    {
    }

    public void ProcessEvolutionEffect()
    {
        if (m_evolutionEffect == false)
            return;

        if (m_evolutionEffect1 == true)
        {
            // Time runs at three times real speed, so each phase takes about a third of a second;
            // Vector3.Lerp clamps t to 0..1, so the scale goes from 3 down to 1.
            m_evoliutionTime += Time.deltaTime * 3;

            transform.localScale = Vector3.Lerp(m_evolutionScale, Vector3.one, m_evoliutionTime);

            // 360 / (1 / t) equals 360 * t, so the card makes one full turn over the phase; at t =
            // 0.5 it is at 180 degrees.
            Quaternion rotation = Quaternion.Euler(0, 0, 360 / (1 / m_evoliutionTime));
            transform.localRotation = rotation;

            // At the end the card's rotation and scale are restored and the overlay phase is set
            // up with a half-transparent white and a 4x target scale.
            if (m_evoliutionTime >= 1)
            {
                m_evolutionEffect1 = false;
                transform.localRotation = Quaternion.identity;
                transform.localScale = m_originalScale;

                m_evolutionColor = Color.white;
                m_evolutionColor.a = 0.5f;

                m_evolutionEffect2 = true;
                m_evoliutionTime = 0;

                m_evolutionScale = new Vector3(4, 4, 4);
                SoundManager.Instance.PlayActionSound("Evolution_1");
            }
        }

        // Not an else branch, so phase two starts in the same frame phase one ends.
        if (m_evolutionEffect2 == true)
        {
            m_evoliutionTime += Time.deltaTime * 3;

            // Alpha equals 0.5 - 0.5 * t, fading from 0.5 to 0 while the overlay grows from 1x to
            // 4x.
            m_evolutionColor.a = 0.5f - (0.5f / (1 / m_evoliutionTime));
            m_effect.color = m_evolutionColor;
            m_effect.transform.localScale = Vector3.Lerp(Vector3.one, m_evolutionScale, m_evoliutionTime);

            if (m_evoliutionTime >= 1)
            {
                m_effect.transform.localScale = m_originalScale;
                m_effect.color = Color.white;
                m_effect.gameObject.SetActive(false);

                m_evolutionEffect2 = false;
                m_evolutionEffect = false;

                // Both flags are cleared before clicks are unblocked, so IsEvolutionEffect reads
                // false from here on.
                UIControllManager.Instance.BlockClick(false);
            }
        }
    }

    public bool IsEvolutionEffect()
    {
        return m_evolutionEffect;
    }
        
}
