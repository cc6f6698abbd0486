// Stand-in for UnityEngine.SceneManagement: LoadSceneAsync loads, over two seconds, the scene the
// host registered under that build index in Host.scenes.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            Host.LoadScene(sceneBuildIndex, op);
            return op;
        }
    }
}
