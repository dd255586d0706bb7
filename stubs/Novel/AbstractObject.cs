// Stand-in for the novel engine's Novel.AbstractObject (engine of the story scenes, plug-in stand-in, see README).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Novel
{
    public delegate void CompleteDelegate();

    // An object that a story shows (a character, an image): its own objects hang under rootObject.
    public class AbstractObject
    {
        public GameObject rootObject;
        public Dictionary<string, string> param;
        public GameManager gameManager;
        public string name;
        public string imagePath = string.Empty;
        // Called when a show, hide or move of this object has finished.
        public CompleteDelegate completeDeletgate;

        GameObject messageObject;

        // The object that receives this object's animation messages (iTween's onupdate / oncomplete).
        public GameObject gameObject
        {
            get
            {
                if (messageObject == null)
                {
                    messageObject = new GameObject(name + " Messages");
                    if (rootObject != null) messageObject.transform.SetParent(rootObject.transform, false);
                    messageObject.AddComponent<ObjectMessages>().owner = this;
                }
                return messageObject;
            }
        }

        public virtual void init(Dictionary<string, string> param)
        {
            this.param = param;
            rootObject = new GameObject(name);
        }

        public virtual void set(Dictionary<string, string> param)
        {
            if (rootObject == null) init(param);
        }

        public virtual void show(float time, string easeType)
        {
            rootObject.SetActive(true);
            completeDeletgate?.Invoke();
        }

        public virtual void hide(float time, string easeType)
        {
            rootObject.SetActive(false);
            completeDeletgate?.Invoke();
        }

        public virtual void animPosition(Vector3 position, float scale, float time, string type, string fade)
            => animPosition(rootObject, position, scale, time, type, fade);

        // Moves and scales target to position and scale over time (linear), fading in or out with it when fade is
        // "in" or "out", then calls completeDeletgate.
        protected void animPosition(GameObject target, Vector3 position, float scale, float time, string type, string fade)
            => gameObject.GetComponent<ObjectMessages>().StartCoroutine(Animate(target.transform, position, new Vector3(scale, scale, 1f), time, fade));

        IEnumerator Animate(Transform target, Vector3 position, Vector3 scale, float time, string fade)
        {
            var rect = target as RectTransform;
            Vector3 startPosition = rect != null ? rect.anchoredPosition3D : target.localPosition;
            Vector3 startScale = target.localScale;
            for (float elapsed = 0f; ; elapsed += Time.deltaTime)
            {
                float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
                var p = startPosition + (position - startPosition) * t;
                if (rect != null) rect.anchoredPosition3D = p; else target.localPosition = p;
                target.localScale = startScale + (scale - startScale) * t;
                if (fade == "in") animWithFadeIn(t);
                if (fade == "out") animWithFadeOut(1f - t);
                if (t >= 1f) break;
                yield return null;
            }
            completeDeletgate?.Invoke();
        }

        // Sets the object's opacity during a fade in / fade out.
        protected virtual void animWithFadeIn(float val) { }

        protected virtual void animWithFadeOut(float val) { }

        public virtual void setPosition(float x, float y, float z) => rootObject.transform.localPosition = new Vector3(x, y, z);

        public virtual void setScale(float scale_x, float scale_y, float scale_z) => rootObject.transform.localScale = new Vector3(scale_x, scale_y, scale_z);

        public virtual Vector3 getPosition() => rootObject.transform.localPosition;

        internal void crossFadeShow(float val) => animWithFadeIn(val);

        internal void crossFadeHide(float val) => animWithFadeOut(val);
    }

    // Receives the messages sent to an AbstractObject's gameObject and hands them to the object.
    public class ObjectMessages : MonoBehaviour
    {
        internal AbstractObject owner;

        void crossFadeShow(float val) => owner.crossFadeShow(val);

        void crossFadeHide(float val) => owner.crossFadeHide(val);

        // The object's own end-of-fade handler (a subclass's private finishAnimation).
        void finishAnimation()
        {
            var method = owner.GetType().GetMethod("finishAnimation", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (method != null) method.Invoke(owner, null);
        }
    }
}
