/*
 * Spawns enemies in a fixed sequence of 28 waves and raises a static flag once the last wave is
 * cleared. EnemyWave starts WaveAction for each wave, then polls _WaveCoroutine every frame until
 * WaveAction sets it back to null. WaveAction calls Generate to instantiate the wave's enemies
 * into _List_Enemy and shows a marker under each one for a second. It then waits until every enemy
 * is inactive, clears the set and pauses three seconds. UIMainScene reads the static isGameOver
 * flag as the win condition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wave : MonoBehaviour
{
    /// <summary>
    /// Static, so the value survives scene reloads; Start resets it for each new scene.
    /// </summary>
    public static bool isGameOver = false;

    public Vector2 point1;
    public Vector2 point2;

    public Vector2 point3;
    public Vector2 point4;

    /// <summary>
    /// Once EnemyWave sets this, Generate places enemies at random points across the field instead
    /// of at the four fixed spawn points.
    /// </summary>
    bool ChangeStatu = false;


    /// <summary>
    /// Offset that places each spawn marker 0.7 units below its enemy.
    /// </summary>
    Vector3 _Deviation = new Vector3(0, -0.7f);

    /// <summary>
    /// Handle of the running WaveAction. WaveAction nulls it itself, and that is how EnemyWave
    /// learns the wave is over.
    /// </summary>
    Coroutine _WaveCoroutine;

    /// <summary>
    /// Enemies of the current wave; the wave counts as cleared when every one of them reports
    /// activeSelf false.
    /// </summary>
    HashSet<GameObject> _List_Enemy = new HashSet<GameObject>();
    /// <summary>
    /// Pool of 50 markers; WaveAction borrows an inactive one for each enemy in turn.
    /// </summary>
    HashSet<GameObject> _List_GenerateSign = new HashSet<GameObject>();

    /// <summary>
    /// Spawn points used before ChangeStatu is set; Generate picks one at random for each enemy.
    /// </summary>
    List<Vector2> _List_GenerateLocation = new List<Vector2>() {
        new Vector2(-11,2),
        new Vector2(10,2),
        new Vector2(-11,-5),
        new Vector2(10,-5),
    };
    // Start is called before the first frame update
    void Start()
    {
        // Reset before the waves start, because after replaying a finished game the static flag
        // would still be true and the win panel would show at once.
        isGameOver = false;
        // The pool is filled once per scene, and every wave reuses the same markers.
        for (int i = 0; i < 50; i++)
        {
            _List_GenerateSign.Add(Instantiate(Resources.Load<GameObject>("Enemyprefab/GenerateSign")));
        }

        StartCoroutine(EnemyWave());
    }

    /// <summary>
    /// Each entry is a pair: x gives the prefab name suffix and y the count. For example, (3,4)
    /// loads EnemyPrefab/Enemy_3 and instantiates it four times.
    /// </summary>
    void Generate(List<Vector2> ListVector2)
    {
        // Entries spawn in list order, each one's count in turn, however many entries the wave has.
        foreach (Vector2 entry in ListVector2)
        {
            // The float count is compared directly, so y = 4 runs i from 0 to 3 and creates four
            // enemies.
            for (int i = 0; i < entry.y; i++)
            {
                var tempObject = Instantiate(Resources.Load<GameObject>("EnemyPrefab/Enemy_" + entry.x));
                if (!ChangeStatu)
                {
                    // Random.Range with int arguments excludes the upper bound, so the index runs
                    // from 0 to 3 and always selects one of the four listed points.
                    tempObject.transform.position = _List_GenerateLocation[UnityEngine.Random.Range(0, 4)];
                }
                else
                {
                    // Random.Range with float arguments includes both ends: x lies in -14..14 and
                    // y in -7..4.
                    tempObject.transform.position = new Vector2(UnityEngine.Random.Range(-14f, 14f), UnityEngine.Random.Range(-7f, 4f));
                }
                // Added to the set so that WaveAction can reveal these enemies and later track
                // them.
                _List_Enemy.Add(tempObject);
            }
        }
    }

    /// <summary>
    /// Runs one wave from spawn to clear, and signals completion only by nulling _WaveCoroutine at
    /// the end.
    /// </summary>
    IEnumerator WaveAction(List<Vector2> vector2)
    {
        GameObject UsingSign = null;
        Generate(vector2);
        // Markers appear one enemy at a time, one second apart. The wave with entries (1,8), (2,1)
        // and (3,3) has 12 enemies, so it spends 12 seconds here before the clear check starts.
        foreach (var _EachEnemy in _List_Enemy)
        {
            _EachEnemy.SetActive(true);
            // Takes the first marker in the pool that is not active and moves it under the current
            // enemy.
            foreach (var _EachSign in _List_GenerateSign)
            {
                if (!_EachSign.activeSelf == true)
                {
                    UsingSign = _EachSign;
                    _EachSign.transform.position = _EachEnemy.transform.position + _Deviation;
                    _EachSign.SetActive(true);
                    break;
                }
            }

            // WaitForSeconds uses scaled time, so this delay stops while the game is paused.
            yield return new WaitForSeconds(1);
            // The marker is hidden after its second so that it can serve the next enemy.
            UsingSign?.SetActive(false);
        }
        // Polls once per frame until no enemy in the set is active.
        while (true)
        {
            bool Statu = true;
            foreach (var _EachEnemy in _List_Enemy)    //查看当前或者当遍的所有敌人是否全部击杀
            {
                if (_EachEnemy.activeSelf == true)
                {
                    Statu = false;
                    break;
                }
            }
            if (Statu == true)
            {
                break;
            }
            yield return null;
        }
        // Emptying the set means the next Generate call tracks only the enemies of the new wave.
        _List_Enemy.Clear();  //清空HashSet内容
        // Three-second gap between a cleared wave and the next one.
        yield return new WaitForSeconds(3);
        // Nulling the handle releases the waiting loop in EnemyWave; if it stayed set, the
        // sequence would stall on this wave.
        _WaveCoroutine = null;
    }

    /// <summary>
    /// Runs the waves strictly one after another. Each block builds the entry list, starts
    /// WaveAction, and yields every frame until _WaveCoroutine is null.
    /// </summary>
    IEnumerator EnemyWave()   //协程 包裹WaveAction
    {
        // First wave: four Enemy_1, each at one of the fixed spawn points.
        List<Vector2> List = new List<Vector2>() {
            new Vector2(1,4),
        };
        _WaveCoroutine =StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }

        List = new List<Vector2>() {
            new Vector2(1,4),
            new Vector2(3,4),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }

        List = new List<Vector2>() {
            new Vector2(1,6),
            new Vector2(3,6),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }

        List = new List<Vector2>() {
            new Vector2(1,1),
            new Vector2(3,3),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }        
        
        List = new List<Vector2>() {
            new Vector2(1,3),
            new Vector2(3,5),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }

        List = new List<Vector2>() {
            new Vector2(1,8),
            new Vector2(2,1),
            new Vector2(3,3),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }
        List = new List<Vector2>() {
            new Vector2(1,2),
            new Vector2(2,2),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }    
        
        List = new List<Vector2>() {
            new Vector2(2,4),
            new Vector2(3,4),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }   
        
        List = new List<Vector2>() {
            new Vector2(1,4),
            new Vector2(2,4),
            new Vector2(3,4),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }        
        
        List = new List<Vector2>() {
            new Vector2(1,2),
            new Vector2(2,1),
            new Vector2(3,1),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }

        List = new List<Vector2>() {
            new Vector2(1,2),
            new Vector2(2,3),
            new Vector2(3,3),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }
        List = new List<Vector2>() {
            new Vector2(1,5),
            new Vector2(2,3),
            new Vector2(3,4),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }

        List = new List<Vector2>() {
            new Vector2(1,1),
            new Vector2(3,2),
            new Vector2(2,1),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }
        List = new List<Vector2>() {
            new Vector2(1,2),
            new Vector2(2,3),
            new Vector2(3,3),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }        
        
        List = new List<Vector2>() {
            new Vector2(1,4),
            new Vector2(2,4),
            new Vector2(3,4),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }     
        // The remaining 13 waves spawn at random positions across the field.
        ChangeStatu = true;
        List = new List<Vector2>() {
            new Vector2(3,2),
            new Vector2(1,2),
            new Vector2(5,2),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }
        List = new List<Vector2>() {
            new Vector2(1,2),
            new Vector2(2,1),
            new Vector2(3,2),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }
        List = new List<Vector2>() {
            new Vector2(1,2),
            new Vector2(5,3),
            new Vector2(2,1),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }        
        
        List = new List<Vector2>() {
            new Vector2(1,2),
            new Vector2(2,1),
            new Vector2(5,2),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }
        List = new List<Vector2>() {
            new Vector2(1,2),
            new Vector2(5,1),
            new Vector2(3,2),
            new Vector2(2,1),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }
        List = new List<Vector2>() {
            new Vector2(1,2),
            new Vector2(5,1),
            new Vector2(3,2),
            new Vector2(2,2),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }
        List = new List<Vector2>() {
            new Vector2(1,3),
            new Vector2(2,1),
            new Vector2(3,1),
            new Vector2(5,1),        
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }

        List = new List<Vector2>() {
            new Vector2(1,2),
            new Vector2(5,1),
            new Vector2(3,2),
            new Vector2(6,2),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }
        List = new List<Vector2>() {
            new Vector2(1,2),
            new Vector2(6,1),
            new Vector2(3,3),
            new Vector2(2,2),

        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }
        List = new List<Vector2>() {
            new Vector2(1,2),
            new Vector2(3,2),
            new Vector2(2,2),
            new Vector2(5,2),
            new Vector2(6,2),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }
        List = new List<Vector2>() {
            new Vector2(2,3),
            new Vector2(5,3),
            new Vector2(6,3),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }
        // Type 3 appears twice in this list. Generate handles each entry in turn, so this wave
        // makes 2 + 4 = 6 Enemy_3 among its 14 enemies.
        List = new List<Vector2>() {
            new Vector2(1,2),
            new Vector2(2,2),
            new Vector2(3,2),
            new Vector2(3,4),
            new Vector2(5,1),
            new Vector2(6,3),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }
        // Final wave, and the only one that spawns Enemy_7.
        List = new List<Vector2>() {
            new Vector2(7,1),
            new Vector2(6,2),
        };
        _WaveCoroutine = StartCoroutine(WaveAction(List));
        while (_WaveCoroutine != null)
        {
            yield return null;
        }
        // Reached only after the final wave is cleared; UIMainScene then shows the win panel.
        isGameOver = true;
    }
}
