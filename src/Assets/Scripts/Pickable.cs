/*
 * Applies a collectable's effect according to its serialized type when picked. Fruit calls Heal(1)
 * and AddXP(1), chicken calls Heal(2) and AddXP(3), and a phoenix feather adds one to the player's
 * count; the object is then destroyed.
 */
using UnityEngine;

public class Pickable : MonoBehaviour
{
    [SerializeField]
    private Constants.pickables type;

    /// <summary>
    /// Hides object.GetType and returns the enum, which UpdateInteractText displays by name.
    /// </summary>
    public Constants.pickables GetType()
    {
        return type;
    }
    public void Pick()
    {
        switch (type)
        {
            case Constants.pickables.Fruit:
                FindObjectOfType<Player>().Heal(1);
                FindObjectOfType<Player>().AddXP(1);
                Destroy(gameObject);
                break;
            case Constants.pickables.Chicken:
                FindObjectOfType<Player>().Heal(2);
                FindObjectOfType<Player>().AddXP(3);
                Destroy(gameObject);
                break;
            case Constants.pickables.PhoenixFeather:
                FindObjectOfType<Player>().phoenixFeathers++;
                Destroy(gameObject);
                break;
        }
    }
}
