using UnityEngine;
using UnityEngine.SceneManagement;

public class SwitchScene : MonoBehaviour
{
    [SerializeField] float timer;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        // The timer counts down from its Inspector value; zero or less switches on the first
        // frame.
        timer -= Time.deltaTime;
        if (timer <= 0f)
        {
            SceneManager.LoadScene("Selector");
        }
    }
}
