/*
 * Places one food object at a random whole-unit cell inside the borders when the object starts,
 * without checking walls or snakes. Spawn can be called again for more food.
 */
using UnityEngine;

public class SpawnFood : MonoBehaviour
{
    public GameObject foodPrefab;
    public Transform borderTop;
    public Transform borderBottom;
    public Transform borderLeft;
    public Transform borderRight;

    void Start()
    {
        Spawn();
    }

    public void Spawn()
    {
        int x = (int)Random.Range(borderLeft.position.x + 1, borderRight.position.x - 1);
        int y = (int)Random.Range(borderBottom.position.y + 1, borderTop.position.y - 1);

        Instantiate(foodPrefab, 
                    new Vector2(x, y), 
                    Quaternion.identity);
    }
    
}
