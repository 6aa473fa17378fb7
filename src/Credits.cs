using UnityEngine;
using UnityEngine.SceneManagement;

public class Credits : MonoBehaviour
{
    public Animator animator;

    // Update is called once per frame
    void Update()
    {
        // Loads Menu on any frame when layer 0 is not in the Credits state.
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Credits"))
            SceneManager.LoadScene("Menu");
    }
}
