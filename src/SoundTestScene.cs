/*
 * Test scene for character attacks and skills. It lists one button per distinct playable character
 * resource, spawns the chosen character against testTarget, and lets buttons or keys trigger its
 * attack or boss skill. Keys also move and rotate the character, zoom the camera and hide the UI,
 * and the exit button returns to the garrison.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundTestScene : MonoBehaviour
{
    public GameObject goMainUI;
    public GameObject prefabCharacterListItem;

    public UIScrollView viewCharacter;
    public UIGrid grCharacter;
    public Camera mainCamera;

    public UIButton btnAttack;
    public UIButton btnSkill;
    public UIButton btnExit;

    GameObject goMainCharacter = null;
    public BaseUnit testTarget;

    bool isHideUI = false;

    void Start()
    {
        // testTarget is registered as the player and is used as the target of every spawned
        // character.
        BattleManager.SetPlayer(testTarget);
        this.CreateCharacterList();

        btnAttack.SetEventOnClick((go) =>
        {
            this.PlayAttack();
        });
        btnSkill.SetEventOnClick((go) =>
        {
            this.PlaySkill();
        });
        btnExit.SetEventOnClick((go) =>
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(GameManager.SCENE_GARRISON);
        });
    }

    void CreateCharacterList()
    {
        HashSet<string> listedResources = new HashSet<string>();
        foreach (Data_ChaRow chaRow in TableManager._DATA_CHA.m_Data.Values)
        {
            if (!chaRow.IsPlayerble())
                continue;

            // Rows sharing an m_Resource are listed once, under the first such row the table
            // yields, so those characters get a single button.
            if (listedResources.Contains(chaRow.m_Resource))
                continue;
            listedResources.Add(chaRow.m_Resource);
            GameObject listItem = Instantiate<GameObject>(prefabCharacterListItem);
            // The item is named after the row's unique index, and the click handler passes the
            // clicked object's name to MakeCharacter as the table key.
            listItem.name = chaRow.m_UniqueIndex;
            listItem.transform.parent = grCharacter.transform;
            listItem.GetComponentInChildren<UIButton>().SetEventOnClick((r) =>
            {
                this.MakeCharacter(r.name);
            });
            listItem.GetComponentInChildren<UILabel>().text = string.Concat(chaRow.m_HeroName, "\n(", chaRow.m_UniqueIndex, ")");
        }

        grCharacter.Reposition();
        viewCharacter.ResetPosition();
    }

    void MakeCharacter(string key)
    {
        Data_ChaRow cha = TableManager._DATA_CHA.GetRow(key);

        // The previous character is killed through hp 0 and OnActionDead rather than destroyed
        // here.
        if (null != goMainCharacter)
        {
            goMainCharacter.GetComponent<BaseUnit>().hp = 0;
            goMainCharacter.GetComponent<BaseUnit>().OnActionDead();
        }

        goMainCharacter = Instantiate(Resources.Load(cha.m_Resource), Vector3.zero, Quaternion.identity) as GameObject;

        goMainCharacter.transform.localPosition = new Vector3(0f, 0f, 0f);

        BaseUnit baseUnit = goMainCharacter.GetComponent<BaseUnit>();
        if (baseUnit)
        {
            // Spawns the character at level 1 with its base level row.
            BaseUnit.BaseUnitParam param = new BaseUnit.BaseUnitParam();
            param.level = 1;
            param.chaRow = cha;
            param.levelRow = TableManager._DATA_CHA_BASELEVEL.GetRow(cha.m_UniqueIndex);
            baseUnit.Create(param);
            baseUnit.targetUnit = testTarget;
            // The navigation agent is switched off, so movement here comes only from the keys in
            // Update.
            baseUnit.agent.enabled = false;
            // The skill button is shown only for boss units, matching PlaySkill, which needs a
            // UnitBoss.
            btnSkill.SetActive(baseUnit as UnitBoss != null);
        }
        // A golem is set to a splitCount of zero.
        if (baseUnit as UnitGolem)
        {
            (baseUnit as UnitGolem).splitCount = 0;
        }
    }

    void PlayAttack()
    {
        if (null == goMainCharacter)
        {
            return;
        }

        var unit = goMainCharacter.GetComponent<BaseUnit>();
        if (null == unit)
        {
            return;
        }

        // Runs the attack start and then the attack itself along the unit's current forward
        // direction.
        unit.OnAttackStart();
        unit.OnAttack(unit.forward);
    }

    void PlaySkill()
    {
        if (null == goMainCharacter)
        {
            return;
        }

        var boss = goMainCharacter.GetComponent<UnitBoss>();
        if (null == boss)
        {
            return;
        }

        boss.OnSkill();
    }

    float moveSpeed = 30f;
    float rotateSpeed = 60f;
    void Update()
    {
        // UI visibility is applied before the F9 toggle, so a toggle shows up on the next frame.
        goMainUI.SetActive(!isHideUI);

        if (Input.GetKeyUp(KeyCode.F9))
        {
            isHideUI = !isHideUI;
        }

        if (Input.GetKeyUp(KeyCode.F5))
        {
            PlayAttack();
        }
        if (Input.GetKeyUp(KeyCode.F6))
        {
            PlaySkill();
        }

        if (null != goMainCharacter)
        {
            // Q and E turn the character at 60 degrees per second; W/S move it along local z and
            // A/D along local x at 30 units per second, with A toward +x. At 60 fps, one frame of
            // W moves about 0.5 units.
            if (Input.GetKey(KeyCode.Q))
            {
                goMainCharacter.transform.Rotate(Vector3.up, Time.deltaTime * rotateSpeed);
            }
            if (Input.GetKey(KeyCode.E))
            {
                goMainCharacter.transform.Rotate(Vector3.up, Time.deltaTime * -rotateSpeed);
            }
            if (Input.GetKey(KeyCode.W))
            {
                var pos = goMainCharacter.transform.localPosition;
                pos.z += Time.deltaTime * moveSpeed;
                goMainCharacter.transform.localPosition = pos;
            }
            if (Input.GetKey(KeyCode.S))
            {
                var pos = goMainCharacter.transform.localPosition;
                pos.z -= Time.deltaTime * moveSpeed;
                goMainCharacter.transform.localPosition = pos;
            }
            if (Input.GetKey(KeyCode.A))
            {
                var pos = goMainCharacter.transform.localPosition;
                pos.x += Time.deltaTime * moveSpeed;
                goMainCharacter.transform.localPosition = pos;
            }
            if (Input.GetKey(KeyCode.D))
            {
                var pos = goMainCharacter.transform.localPosition;
                pos.x -= Time.deltaTime * moveSpeed;
                goMainCharacter.transform.localPosition = pos;
            }
        }

        if (Input.GetKey(KeyCode.Z))
        {
            // Z widens and X narrows the field of view by 10 degrees per second, with no clamp
            // here.
            mainCamera.fieldOfView += Time.deltaTime * 10f;
        }
        if (Input.GetKey(KeyCode.X))
        {
            mainCamera.fieldOfView -= Time.deltaTime * 10f;
        }
    }
}
