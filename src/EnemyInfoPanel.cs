using System;
using UnityEngine;

/// <summary>
/// One enemy frame. Once linked to an enemy, it refreshes health every frame and rebuilds the whole
/// panel when the enemy dies.
/// </summary>
public class EnemyInfoPanel : MonoBehaviour
{
    // Textos del panel de habilidades de los enemigos
    public UILabel m_EnemyName;

    public UILabel m_AttackText;
    public UILabel m_AttackNumText;

    public UILabel m_DefenceText;
    public UILabel m_DefenceNumText;

    public UILabel m_LevelText;
    public UILabel m_LevelNumText;

    public UILabel m_HealthEnemy;

    public UILabel m_ChooseEnemyButton;

    public ColliderButton m_colliderbutton;

    // Renderer del quad de cada frame
    public Renderer m_frameRenderer;

    public NVCharacterBehaviour m_nvEnemy;

    public ChooseEnemyPanel EnemyPanels;

    // Referencia a la barra de vida de cada enemigo
    public Transform m_LineHealth;

    //Textura para cada frame
    //Não podemos usar una sola textura para cada frame, ya que guardará el último render realizado
    public RenderTexture m_renderTex;

    private Ability abil;

    private float healthNorm;

    //Método para actualizar el valor de la barra de vida
    private void Update()
    {
        if (m_nvEnemy != null)
        {
            if (m_nvEnemy.GameEnemy.enemyAbility != null)
            {
                // The last known ability is kept if enemyAbility later becomes null, so the bar
                // keeps updating.
                abil = m_nvEnemy.GameEnemy.enemyAbility;
            }

            m_HealthEnemy.text = Math.Ceiling(m_nvEnemy.m_health).ToString();

            if (abil != null)
            {
                healthNorm = m_nvEnemy.Health / abil.m_health;
            }

            // Runs again every frame while health stays at or below zero, restarting the render
            // coroutine each time.
            if (m_nvEnemy.Health <= 0)
            {
                EnemyPanels.CreateAndShowEnemiesInfo();
            }

            if (abil != null)
            {
                // This sets the width to the raw fraction, not a fraction of the reset width used
                // in CreateEnemyInfos.
                m_LineHealth.localScale = new Vector3(healthNorm, m_LineHealth.localScale.y, m_LineHealth.localScale.z);
            }

        }
    }

    //Hay que destruir la textura renderizada de cada frame
    private void OnDestroy()
    {
        // RenderTextures are not freed with the object, so each frame destroys its own.
        if (m_renderTex != null)
        {
            Destroy(m_renderTex);
        }
    }
}
