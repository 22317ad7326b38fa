/*
 * A draggable block in an attack puzzle. BuildAttack fills it as a weapon, fist or kick block, or
 * an Energy block; Move tweens it vertically and, when the tween ends, EnableDrag allows a
 * horizontal drag. Update watches its local x: past the left limit the block's attack goes to the
 * puzzle, past the right limit it is discarded, and the block and linked blocks are marked used
 * before ReorderBlocks is sent. Releasing a drag short of either limit tweens it back. In tutorial
 * mode only the block at TutoBlockOfUse, and only in its chosen direction, responds.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class WeaponInfoPuzzle : MonoBehaviour
{
    // Name of weapon
    public string m_WeaponFullName;
    public GameObject m_SpriteDragTuto;
    /// <summary>
    /// Tween of the drag hint; TutorialAugment sets its target x.
    /// </summary>
    private TweenPosition m_SpriteDragTutoPos;
    
    // Backgroud dynamic effect
    public UISprite m_BGSprite;
    public UISprite m_BGSprite2;
    public UISprite m_BGSprite3;

    public UISprite m_WeaponImageSprite;

    public UISprite m_SpriteAttack;
    public UISprite m_SpriteAttack3;
    public UILabel m_WeaponWeight;
    public UILabel m_WeaponWeight3;

    public int m_Weight;
    public int m_numBlock;

    public GameObject m_Box1;
    public GameObject m_Box2;
    public GameObject m_Box3;    

    /// <summary>
    /// Attack stat for the weapon's category; MakeDouble keeps the larger of two blocks' values.
    /// </summary>
    public float m_weaponValue;
    public bool m_used;

    public ColliderButton m_ColliderButton;
    public UIDragObject m_uiDrag;

    public ChooseAttackPuzzle m_puzzle;
    private Vector3 m_initialPosition;
    private bool m_canMove;
    private Vector3 m_beforeDragPosition;
    private Transform m_transform;
    private bool m_isActive;
    
    /// <summary>
    /// Points sent with a discard or attack; a value of 0 makes Update ignore that direction.
    /// </summary>
    public int m_PointsDiscard;
    public int m_PointsUse;

    public bool m_IsFirstSecuence;

    
    public bool m_isCombo;

    private GameObject m_AudioObj;

    public int PosInRow;

    /// <summary>
    /// Local x limits: the attack fires below -180 and the discard above 75.
    /// </summary>
    private float m_movementLimitRight = 180;
    private float m_movementLimitLeft = 75f;
    
    /// <summary>
    /// Keeps the depth scaling in TutorialAugment from applying twice or being undone twice.
    /// </summary>
    private bool isAugmented = false;
    private bool isLeft = true;

    /// <summary>
    /// Blocks consumed together with this one, marked used on attack or discard.
    /// </summary>
    private List<WeaponInfoPuzzle> m_linkedBlocks = new List<WeaponInfoPuzzle>();
    private Color m_ColorGray = new Color(0.256f, 0.256f, 0.256f, 1);
    void Awake()
    {
        m_isActive = false;
        m_transform = transform;
        m_SpriteDragTuto.SetActive(false);
        m_SpriteDragTutoPos = m_SpriteDragTuto.GetComponent<TweenPosition>();
    }

    // blocks //
    public void Init()
    {
        // Saves the rest position that ResetPosition returns to; dragging stays off until a Move
        // tween completes.
        m_initialPosition = m_transform.localPosition;
        m_canMove = false;
        m_uiDrag.enabled = false;
        m_used = false;
        m_isCombo = false;
        m_linkedBlocks.Clear();
        MakeSingle();
        
        // For fewer than 4 blocks the weight follows the block count, e.g. m_numBlock 2 with
        // m_Weight 5 becomes 2; 4 or more keep their weight.
        if (m_numBlock < 4 && m_Weight != m_numBlock)
        {
            m_Weight = m_numBlock;
        }

        // Dragging is limited to x; in tutorial mode it is zero, so no block moves until
        // TutorialAugment enables it.
        m_uiDrag.dragMovement = new Vector3(1, 0, 0);
        if(m_puzzle.useTutoBlocks)
        {
            m_uiDrag.dragMovement = Vector3.zero;
           
        }
    }

    public void Disable()
    {
        m_isActive = false;
    }

    /// <summary>
    /// Multiplies sprite and label depths by 10 so the block draws above the tutorial overlay, and
    /// integer division undoes it exactly, e.g. 7 to 70 and back to 7. The direction sets the
    /// hint's facing, its tween to x -25 or 25, and which limit Update accepts.
    /// </summary>
    public void TutorialAugment(bool doit, bool left = true)
    {
        if (doit)
        {
            if(!isAugmented)
            {
                isAugmented = true;
                m_BGSprite.depth *= 10;
                m_BGSprite2.depth *= 10;
                m_BGSprite3.depth *= 10;
                m_WeaponImageSprite.depth *= 10;
                m_SpriteAttack.depth *= 10;
                m_SpriteAttack3.depth *= 10;
                m_WeaponWeight.depth *= 10;
                m_WeaponWeight3.depth *= 10;

                m_SpriteDragTuto.SetActive(true);
                isLeft = left;
                if (left)
                {
                    m_SpriteDragTuto.transform.localScale = new Vector3(1, 1, 1);
                    m_SpriteDragTutoPos.to = new Vector3(-25, m_SpriteDragTutoPos.to.y, m_SpriteDragTutoPos.to.z);
                }
                else
                {
                    m_SpriteDragTuto.transform.localScale = new Vector3(-1, 1, 1);
                    m_SpriteDragTutoPos.to = new Vector3(25, m_SpriteDragTutoPos.to.y, m_SpriteDragTutoPos.to.z);
                }
                m_uiDrag.dragMovement = new Vector3(1, 0, 0);
            }
        }
        else
        {
            if (isAugmented)
            {
                m_BGSprite.depth /= 10;
                m_BGSprite2.depth /= 10;
                m_BGSprite3.depth /= 10;
                m_WeaponImageSprite.depth /= 10;
                m_SpriteAttack.depth /= 10;
                m_SpriteAttack3.depth /= 10;
                m_WeaponWeight.depth /= 10;
                m_WeaponWeight3.depth /= 10;

                isAugmented = false;
                m_SpriteDragTuto.SetActive(false);
                m_uiDrag.dragMovement = Vector3.zero;
            }
        }
    }

    // weapons //
    public void BuildAttack(int PosRow, CustomItem.ArmorWeaponsDatabase item, int weight, string color)
    {
        PosInRow = PosRow;
        m_isActive = true;
        gameObject.SetActive(true);
        m_WeaponFullName = item.m_nameFile;        
        
        m_BGSprite.spriteName = color;
        m_BGSprite2.spriteName = color;
        m_BGSprite3.spriteName = color;
        
        m_WeaponWeight.text = weight.ToString();
        m_WeaponWeight3.text = weight.ToString();

        m_numBlock = m_Weight = weight;

        if (item.m_weaponType != CustomItem.WeaponType.Fist && item.m_weaponType != CustomItem.WeaponType.Kick)
        {
            m_Box2.SetActive(true);

            m_WeaponImageSprite.spriteName = item.m_imageIcon.ToString();
            m_WeaponImageSprite.MakePixelPerfect();

            m_SpriteAttack.spriteName = "Weapon";
            m_SpriteAttack3.spriteName = "Weapon";            
            switch (item.m_weaponType)
            {
                case CustomItem.WeaponType.Bludgeon_Large:
                    m_weaponValue = item.m_BaseStats.m_Stats.m_physicalAttackBats; // add value of attack from data base
                    break;
                case CustomItem.WeaponType.Bludgeon_Short:
                    m_weaponValue = item.m_BaseStats.m_Stats.m_physicalAttackHammers; // add value of attack from data base
                    break;

                
                case CustomItem.WeaponType.Sharp_Large:
                    m_weaponValue = item.m_BaseStats.m_Stats.m_physicalAttackBlades; // add value of attack from data base
                    break;
                case CustomItem.WeaponType.Sharp_Short:
                    m_weaponValue = item.m_BaseStats.m_Stats.m_physicalAttackKnives; // add value of attack from data base
                    break;
            }
        }
        else
        {
            m_Box2.SetActive(false);
            m_SpriteAttack.spriteName = item.m_weaponType.ToString();
            m_SpriteAttack3.spriteName = item.m_weaponType.ToString();
        }

        m_canMove = false;
        m_uiDrag.enabled = false;
        m_uiDrag.dragMovement = new Vector3(1, 0, 0);
        if(m_puzzle.useTutoBlocks)
        {
            m_uiDrag.dragMovement = Vector3.zero;
            
        }
    }

    /// <summary>
    /// An Energy block with a fixed weight of 5, shown as "+".
    /// </summary>
    public void BuildAttack(int PosRow, int block, string color, int stamina)
    {
        PosInRow = PosRow;
        m_isActive = true;
        gameObject.SetActive(true);
        m_WeaponFullName = "Energy";
        m_BGSprite.spriteName = color;
        m_WeaponWeight.text = "+";

        m_Weight = 5;
        m_numBlock = block;
        m_Box2.SetActive(false);
        m_SpriteAttack.spriteName = "Energy";
        m_SpriteAttack3.spriteName = "Energy";

        m_canMove = false;
        m_uiDrag.enabled = false;
        m_uiDrag.dragMovement = new Vector3(1, 0, 0);
        if (m_puzzle.useTutoBlocks)
        {
            m_uiDrag.dragMovement = Vector3.zero;
            
        }
    }

    /// <summary>
    /// Single-slot look: Box2 shows only for weapon blocks and the collider shrinks to 82 tall at
    /// center -38.5, spanning -79.5 to 2.
    /// </summary>
    public void MakeSingle()
    {
        m_Box1.SetActive(true);
        if (m_SpriteAttack.spriteName != "Weapon")
            m_Box2.SetActive(false);
        else
            m_Box2.SetActive(true);
        m_Box3.SetActive(false);
        var boxCollider = ((BoxCollider)collider);
        boxCollider.size = new Vector3(boxCollider.size.x, 82, boxCollider.size.z);
        boxCollider.center = new Vector3(boxCollider.center.x, -38.5f, boxCollider.center.z);
    }

    /// <summary>
    /// Two-slot look of weight 4; a weapon block takes the other's name, icon and value when the
    /// other is stronger. The collider grows to 155 tall at center 0, spanning -77.5 to 77.5.
    /// </summary>
    public void MakeDouble(WeaponInfoPuzzle other)
    {
        m_Box1.SetActive(false);
        m_Box3.SetActive(true);
        m_WeaponWeight3.text = "4";
        m_Weight = 4;
        if (m_SpriteAttack.spriteName == "Weapon" && other.m_weaponValue > m_weaponValue)
        {
            m_WeaponFullName = other.m_WeaponFullName;
            m_WeaponImageSprite.spriteName = other.m_WeaponImageSprite.spriteName;
            m_WeaponImageSprite.MakePixelPerfect();
            m_weaponValue = other.m_weaponValue;
        }

        var boxCollider = ((BoxCollider)collider);
        boxCollider.size = new Vector3(boxCollider.size.x, 155, boxCollider.size.z);
        boxCollider.center = new Vector3(boxCollider.center.x, 0f, boxCollider.center.z);

    }

    public void EnableAttack()
    {
        m_BGSprite.color = Color.white;
        m_BGSprite2.color = Color.white;
        m_BGSprite3.color = Color.white;
        m_SpriteAttack.color = Color.white;
        m_SpriteAttack3.color = Color.white;
        m_WeaponWeight.color = Color.white;
        m_WeaponWeight3.color = Color.white;
        m_WeaponImageSprite.color = Color.white;
    }

    /// <summary>
    /// Tints every part with m_ColorGray; EnableAttack restores white.
    /// </summary>
    public void DisableAttack()
    {
        m_BGSprite.color = m_ColorGray ;
        m_BGSprite2.color = m_ColorGray;
        m_BGSprite3.color = m_ColorGray;
        m_SpriteAttack.color = m_ColorGray;
        m_SpriteAttack3.color = m_ColorGray;
        m_WeaponWeight.color = m_ColorGray;
        m_WeaponWeight3.color = m_ColorGray;
        m_WeaponImageSprite.color = m_ColorGray;        
    }
    
    public void AddLinkedBlock(WeaponInfoPuzzle wip)
    {
        m_linkedBlocks.Add(wip);
    }

    // others methods //

    void OnDragStart()
    {
        m_AudioObj = AudioManager.GetInstance().PlayAudioFX("fistswing");
    }
    void Update()
    {
        if(m_puzzle.useTutoBlocks && m_puzzle.TutoBlockOfUse != PosInRow)
        {
            return;
        }

        // Blocks do nothing until a Move tween has finished and called EnableDrag.
        if (!m_canMove && m_puzzle != null)
        {
            return;
        }
            

        // Once this fires, the block is deactivated so Update stops; with m_PointsUse 0 it stays
        // past the limit and nothing happens.
        if (m_transform.localPosition.x < -m_movementLimitRight) // attack event
        {
            if (m_puzzle.useTutoBlocks && !isLeft)
            {
                return;
            }
            if (m_PointsUse != 0)
            {
                m_puzzle.AddAttack(m_WeaponFullName, m_Weight, m_SpriteAttack.spriteName, m_PointsUse, m_IsFirstSecuence);
                gameObject.SetActive(false);
                m_used = true;
                m_linkedBlocks.ForEach(wip => wip.m_used = true);
                m_linkedBlocks.Clear();
                m_puzzle.SendMessage("ReorderBlocks");
            }            
        }
        else if (m_transform.localPosition.x > m_movementLimitLeft) // discard event
        {
            if (m_puzzle.useTutoBlocks && isLeft)
            {
                return;
            }

            if (m_PointsDiscard != 0)
            {
                m_puzzle.DiscardAttack(m_PointsDiscard);
                gameObject.SetActive(false);

                m_used = true;
                m_linkedBlocks.ForEach(wip => wip.m_used = true);
                m_linkedBlocks.Clear();
                m_puzzle.SendMessage("ReorderBlocks");
            }
        }
    }

    public void ResetPosition()
    {
        gameObject.SetActive(true);
        m_transform.localPosition = m_initialPosition;
        m_canMove = false;
        m_uiDrag.enabled = false;
    }

    /// <summary>
    /// Tweens the block vertically by distance after delay; newPos of -1 keeps the row index. The
    /// block becomes draggable only when the tween completes.
    /// </summary>
    public void Move(float distance, float duration, float delay, int newPos = -1)
    {
        if (newPos > -1)
        {
            PosInRow = newPos;
        }
        Vector3 finalPosition = m_transform.localPosition;
        finalPosition.y += distance;

        HOTween.To(
            m_transform,
            duration,
            new TweenParms()
                .Prop("localPosition", finalPosition)
                .Ease(EaseType.EaseOutExpo)
                .Loops(1)
                .Delay(delay)
                .OnComplete(EnableDrag)
        );
    }

    /// <summary>
    /// Records where a drag starts so OnPress can return the block there.
    /// </summary>
    private void EnableDrag()
    {
        m_canMove = true;
        m_uiDrag.enabled = true;
        m_beforeDragPosition = m_transform.localPosition;
    }

    /// <summary>
    /// NGUI press; on release while draggable the block tweens back in 0.2 seconds, so only a drag
    /// that crossed a limit during Update leaves the row.
    /// </summary>
    private void OnPress(bool isDown)
    {
        if(m_puzzle.useTutoBlocks && m_puzzle.TutoBlockOfUse != PosInRow)
        {
            return;
        }
       
        if (!isDown && m_canMove)
        {           
            HOTween.To(
            m_transform,
            0.2f,
            new TweenParms()
                .Prop("localPosition", m_beforeDragPosition)
                .Ease(EaseType.EaseOutExpo)
                .Loops(1)
        );  
        }
    }
}
