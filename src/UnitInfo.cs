/*
 * Builds the Unit for its GameObject and forwards Unity lifecycle calls to it: Awake picks
 * LocalPlayer, Player or Pet and initialises it, and Start, OnEnable, OnDisable, FixedUpdate and
 * Update pass through only when a Unit exists. It is also the TNet receiver for the unit's remote
 * calls, turning hex or byte buffers back into data for the Unit. It creates the HUD name box that
 * follows this object.
 */
using TNet;
using UnityEngine;

[System.Serializable]
public class UnitInfo : MonoBehaviour
{
    public int UnitID = 1000;
    public int Level = 1;
    public EUnitType UnitType = EUnitType.OTHER_PLAYER;
    public bool AddUnitManager = true;
    public int ActionID;
    public int ActionGroup;
    public EUnitCamp UnitCamp;
    public float MagnetScale = 1f;
    public bool AddUnitNameBox = false;
    [HideInInspector]
    public UnitNameBox UnitNameBox;
    public bool AIEnable = false;
    public float ShieldArea;
    public float Angle;
    public Unit Unit;
    private Transform mUnitNameBox;

    private void Awake()
    {
        // Anchor that the HUD name box will follow; it is looked up before the Unit is created.
        mUnitNameBox = transform.Find("UnitNameBox");

        // In online modes a LOCAL_PLAYER stays local only on the client that owns its TNObject; on
        // every other client, and for any other non-pet type, the unit becomes an OTHER_PLAYER
        // Player.
        if (OnlineTurbulenceLevel.Instance != null
            || OnlineTimeLimit.Instance != null
            || OnlineTeamLevel.Instance != null)
        {
            TNObject tnObject = transform.GetComponent<TNObject>();
            if (UnitType == EUnitType.LOCAL_PLAYER && tnObject != null && tnObject.isMine)
                Unit = new LocalPlayer(this);
            else if (UnitType == EUnitType.PET)
                Unit = new Pet(this);
            else
            {
                UnitType = EUnitType.OTHER_PLAYER;
                Unit = new Player(this);
            }
        }
        else
        {
            // Offline the inspector type is used as it is; any other type leaves Unit null, and
            // every callback below then does nothing.
            if (UnitType == EUnitType.LOCAL_PLAYER)
                Unit = new LocalPlayer(this);
            else if (UnitType == EUnitType.OTHER_PLAYER)
                Unit = new Player(this);
            else if (UnitType == EUnitType.PET)
                Unit = new Pet(this);
        }

        if (Unit != null)
            Unit.Init();
    }

    private void Start()
    {
        if (Unit != null)
            Unit.Start();
    }

    public void OnEnable()
    {
        if (Unit != null)
            Unit.OnSpawned();
    }

    public void OnDisable()
    {
        if (Unit != null)
            Unit.OnDespawned();
    }

    private void FixedUpdate()
    {
        if (Unit != null)
            Unit.FixedUpdate(Time.fixedDeltaTime);
    }

    private void Update()
    {
        if (Unit != null)
            Unit.Update(Time.deltaTime);
    }

    /// <summary>
    /// Creates the name box under the HUD once, with its follow target set to the anchor, then
    /// resets its name to empty and applies the camp.
    /// </summary>
    public void UpdateUnitName()
    {
        if (!AddUnitNameBox)
            return;

        if (UnitNameBox == null)
        {
            if (WindowRoot.Instance == null)
                return;

            Transform trans = UnityTools.AddChild("UnitNameBox", WindowRoot.Instance.HUD);
            if (trans == null)
                return;

            trans.GetComponent<UIFollowTarget>().target = mUnitNameBox;
            UnitNameBox = trans.GetComponent<UnitNameBox>();
        }

        if (UnitNameBox == null)
            return;

        UnitNameBox.SetName(string.Empty);
        UnitNameBox.SetUnitCamp(UnitCamp);
    }

    [RFC]
    public void RPCPlayerData(string buffer)
    {
        if (Unit != null)
        {
            Player player = Unit as Player;
            if (player != null)
                player.PlayerData = GlobalScript.Deserialize<PlayerData>(GlobalScript.ToHexBytes(buffer));
        }
    }

    [RFC]
    public void RPCSkillPackage(string buffer)
    {
        if (Unit != null)
            Unit.UpdateSkillPackage(GlobalScript.Deserialize<SkillPackage>(GlobalScript.ToHexBytes(buffer)));
    }

    [RFC]
    public void RPCAddFraction(int value)
    {
        if (Unit != null)
        {
            Player player = Unit as Player;
            if (player != null)
                player.Fraction = value;
        }
    }

    [RFC]
    public void RPCAddKillerUnit(int value)
    {
        if (Unit != null)
        {
            Player player = Unit as Player;
            if (player != null)
                player.KillerCount = value;
        }
    }

    [RFC]
    public void RPCHurt(ECombatResult result, int damage, int ownerID)
    {
        if (Unit != null)
        {
            // Only the owning client applies damage; before that it picks the attacker by TNet
            // owner id, and the last match in the unit list wins. Every client shows the popup.
            if (Unit.IsMine)
            {
                LocalPlayer localPlayer = Unit as LocalPlayer;
                if (localPlayer != null)
                {
                    for (int i = 0; i < Singleton<UnitManager>.Instance.UnitInfos.Count; i++)
                    {
                        Unit unit = Singleton<UnitManager>.Instance.UnitInfos[i];
                        if (unit.TNObject.ownerID == ownerID)
                            localPlayer.AttackerUnit = unit;
                    }
                }
                Unit.AddHP(-damage);
            }

            if (Unit.UnitNameBox != null)
                Unit.UnitNameBox.OnInfoPopup(result, damage);
        }
    }

    [RFC]
    void RPCUpLevel(int level)
    {
        if (Unit != null)
        {
            // The level is stored before attributes are recomputed because Unit.Level reads this
            // field.
            Level = level;
            Unit.UpdateAttributes();
        }
    }

    [RFC]
    void RPCAddBuff(int id)
    {
        if (Unit != null)
            Unit.AddBuff(id);
    }

    [RFC]
    void RPCGodBuff(int state)
    {
        if (Unit != null)
            Unit.OnGodEffect(state);
    }

    [RFC]
    public void RPCKiller(int unitID, int level, string name)
    {
        if (Unit != null && Unit.IsMine)
            Unit.AddKillerUnit(unitID, level, name);
    }

    [RFC]
    public void RPCKillerTip(byte[] buffer)
    {
        // Opens the killer window when none exists, then appends the entry.
        KillerData killerData = GlobalScript.Deserialize<KillerData>(buffer);
        if (!Window<FightKillerWnd>.Exist)
            Window<FightKillerWnd>.Open();
        Window<FightKillerWnd>.Instance.AddKillerData(killerData);
    }
}
