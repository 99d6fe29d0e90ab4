// Runs queued database queries one at a time, from the frame loop; terminate() is called once a query is complete.
using System.Collections.Generic;
using UnityEngine;

namespace UnityLibs
{
    public class QueryStack : MonoBehaviour
    {
        public interface IQuery
        {
            bool IsComplete { get; }
            void execute();
            void abort();
            void terminate();
        }

        private static QueryStack instance;

        private Queue<IQuery> queries = new Queue<IQuery>();

        private IQuery current;

        /// <summary>
        /// Created on first use: a new GameObject carrying a QueryStack is made and kept across
        /// scene loads, so every caller shares one queue.
        /// </summary>
        public static QueryStack Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject obj = new GameObject("QueryStack");
                    DontDestroyOnLoad(obj);
                    instance = obj.AddComponent<QueryStack>();
                }

                return instance;
            }
        }

        private void Awake()
        {
            if (instance == null)
            {
                // A QueryStack placed in a scene becomes the shared instance if Instance has not
                // made one first; later copies are never returned by Instance.
                instance = this;
            }
        }

        public void request(IQuery query)
        {
            queries.Enqueue(query);
        }

        private void Update()
        {
            // IsComplete is polled once per frame, so a finished query is terminated and the next
            // started in the same Update, in request order.
            if (current != null && current.IsComplete)
            {
                current.terminate();
                current = null;
            }

            if (current == null && queries.Count > 0)
            {
                current = queries.Dequeue();
                current.execute();
            }
        }

        private void OnDestroy()
        {
            // On destruction, the running query and every waiting one are aborted, never
            // terminated.
            if (current != null)
            {
                current.abort();
            }

            foreach (IQuery query in queries)
            {
                query.abort();
            }

            queries.Clear();
        }
    }
}
