/*
 * At start, builds one heart image per hit point under LivesPanel. Damage removes hearts from the
 * end of the list, plays the Damage status and, once no hearts remain, calls the player's Die.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHp : MonoBehaviour
{  
    private PlayerAnimation _anim;
    [SerializeField]
    private GameObject LivesPanel;
    private List<Image> _hp;
    private int _maxHp = 3;
    [SerializeField]
    private Image Heart;
    void Start()
    {
        _anim = GetComponent<PlayerAnimation>();

        _hp = new List<Image>();
        for(int i = 0; i < _maxHp; i++)
        {
            _hp.Add(Instantiate(Heart, transform.position, Quaternion.identity));
            _hp[i].transform.SetParent(LivesPanel.transform);
        }
    }
    public void GetDamage(int damage)
    {
        // Damage is capped at the hearts left; for example, 5 damage with 3 hearts removes 3.
        if (damage > _hp.Count)
        {
            damage = _hp.Count;
        }
        for (int i = 0; i < damage; i++)
        {
            Destroy(_hp[_hp.Count - 1]);
            _hp.RemoveAt(_hp.Count - 1);
        }
        _anim.Status = AnimationStatus.Damage;

        if (_hp.Count == 0)
        {
            _anim.Die();
        }
    }
}
