// Stand-in for the Unity engine: legacy particles (ParticleEmitter, ParticleAnimator, WorldParticleCollider), moved but not drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        private struct Particle
        {
            internal Vector3 itsPosition, itsVelocity, itsLastWorld;
            internal float itsEnergy;
        }

        internal static readonly List<ParticleEmitter> itsEmitters = new List<ParticleEmitter>();
        private static System.Random itsRandom = new System.Random(1);
        private static readonly List<Collider> itsNear = new List<Collider>();
        private static Vector3[] itsPaths = new Vector3[64];

        public bool emit = true;
        public float minEnergy = 3;
        public float maxEnergy = 3;
        public float minEmission = 50;
        public float maxEmission = 50;
        public Vector3 worldVelocity;
        public Vector3 localVelocity;
        public Vector3 rndVelocity;
        public float emitterVelocityScale = 0.05f;
        public bool useWorldSpace = true;
        public bool oneShot;

        private List<Particle> itsParticles = new List<Particle>();
        private float itsEmissionDue;
        private Vector3 itsLastPosition, itsEmitterVelocity;
        private bool itsHasLastPosition;
        internal bool itsHadParticles;

        public int particleCount
        {
            get { return itsParticles.Count; }
        }

        // A random count between minEmission and maxEmission, all at once.
        public void Emit()
        {
            int count = Mathf.RoundToInt(Range(minEmission, maxEmission));
            for (int n = 0; n < count; n++)
                EmitOne();
        }

        // Position and velocity are in world space, or in the emitter's space when not useWorldSpace.
        public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color)
        {
            Add(pos, velocity, energy);
        }

        public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity)
        {
            // Rotation and angular velocity are dropped, along with size and colour.
            Add(pos, velocity, energy);
        }

        public void ClearParticles()
        {
            itsParticles.Clear();
        }

        public void Simulate(float deltaTime)
        {
            Advance(deltaTime);
        }

        private static float Range(float min, float max)
        {
            return min + (max - min) * (float)itsRandom.NextDouble();
        }

        private void EmitOne()
        {
            Transform t = transform;
            Vector3 v = worldVelocity + t.TransformDirection(localVelocity)
                + new Vector3(Range(-0.5f, 0.5f) * rndVelocity.x, Range(-0.5f, 0.5f) * rndVelocity.y, Range(-0.5f, 0.5f) * rndVelocity.z);
            if (useWorldSpace)
                Add(t.position, v + itsEmitterVelocity * emitterVelocityScale, Range(minEnergy, maxEnergy));
            else
                Add(Vector3.zero, t.InverseTransformDirection(v), Range(minEnergy, maxEnergy));
        }

        // Size and colour only matter for drawing, which the stand-in does not do.
        private void Add(Vector3 position, Vector3 velocity, float energy)
        {
            itsParticles.Add(new Particle
            {
                itsPosition = position,
                itsVelocity = velocity,
                itsLastWorld = ToWorld(position),
                itsEnergy = energy,
            });
            itsHadParticles = true;
        }

        private Vector3 ToWorld(Vector3 p)
        {
            return useWorldSpace ? p : transform.TransformPoint(p);
        }

        // Particles lose energy and move, dead ones go, then the emitter emits for the time; a
        // one-shot emitter emits its whole count at once, again only after a frame with none left.
        private void Advance(float dt)
        {
            bool wasEmpty = itsParticles.Count == 0;
            int kept = 0;
            for (int n = 0; n < itsParticles.Count; n++)
            {
                Particle p = itsParticles[n];
                p.itsEnergy -= dt;
                if (p.itsEnergy <= 0)
                    continue;
                p.itsPosition += p.itsVelocity * dt;
                itsParticles[kept++] = p;
            }
            itsParticles.RemoveRange(kept, itsParticles.Count - kept);
            if (!emit)
            {
                itsEmissionDue = 0;
                return;
            }
            if (oneShot)
            {
                if (wasEmpty)
                    Emit();
                return;
            }
            itsEmissionDue += Math.Max(0, Range(minEmission, maxEmission)) * dt;
            int count = (int)itsEmissionDue;
            itsEmissionDue -= count;
            for (int n = 0; n < count; n++)
                EmitOne();
        }

        // A ray along each particle's path since the last frame, against the colliders near the
        // paths; on a hit the collider's object is reported and the particle dies or bounces.
        private void Collide(WorldParticleCollider wpc, List<Collider> shapes, List<GameObject> hits)
        {
            int count = itsParticles.Count;
            if (itsPaths.Length < count)
                itsPaths = new Vector3[Math.Max(count, itsPaths.Length * 2)];
            Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
            for (int n = 0; n < count; n++)
            {
                Vector3 from = itsParticles[n].itsLastWorld, to = ToWorld(itsParticles[n].itsPosition);
                itsPaths[n] = to;
                lo = new Vector3(Math.Min(lo.x, Math.Min(from.x, to.x)), Math.Min(lo.y, Math.Min(from.y, to.y)), Math.Min(lo.z, Math.Min(from.z, to.z)));
                hi = new Vector3(Math.Max(hi.x, Math.Max(from.x, to.x)), Math.Max(hi.y, Math.Max(from.y, to.y)), Math.Max(hi.z, Math.Max(from.z, to.z)));
            }
            itsNear.Clear();
            if (count > 0)
            {
                Vector3 middle = (lo + hi) * 0.5f;
                float reach = (hi - lo).magnitude * 0.5f;
                foreach (Collider c in shapes)
                    if ((wpc.collidesWith & (1 << c.itsGameObject.layer)) != 0 && (c.itsCenter - middle).magnitude <= reach + c.itsBound)
                        itsNear.Add(c);
            }
            int kept = 0;
            for (int n = 0; n < count; n++)
            {
                Particle p = itsParticles[n];
                Vector3 from = p.itsLastWorld, to = itsPaths[n], path = to - from;
                float length = path.magnitude;
                if (itsNear.Count > 0 && length > 1e-6f && Physics.CastShapes(itsNear, from, 0, path / length, length, -1, null, out RaycastHit hit))
                {
                    if (wpc.sendCollisionMessage)
                        hits.Add(hit.itsCollider.itsGameObject);
                    p.itsEnergy -= wpc.collisionEnergyLoss;
                    if (p.itsEnergy <= 0)
                        continue;
                    Vector3 v = useWorldSpace ? p.itsVelocity : transform.TransformDirection(p.itsVelocity);
                    v = (v - hit.itsNormal * (2 * Vector3.Dot(v, hit.itsNormal))) * wpc.bounceFactor;
                    if (v.magnitude < wpc.minKillVelocity)
                        continue;
                    to = hit.itsPoint + hit.itsNormal * 0.001f;
                    p.itsVelocity = useWorldSpace ? v : transform.InverseTransformDirection(v);
                    p.itsPosition = useWorldSpace ? to : transform.InverseTransformPoint(to);
                }
                p.itsLastWorld = to;
                itsParticles[kept++] = p;
            }
            itsParticles.RemoveRange(kept, count - kept);
        }

        internal static void FrameStep()
        {
            itsEmitters.RemoveAll(e => !e.IsAlive);
            List<Collider> shapes = null;
            List<GameObject> hits = new List<GameObject>();
            foreach (ParticleEmitter e in itsEmitters.ToArray())
            {
                if (!e.IsAlive || !e.itsGameObject.activeInHierarchy)
                    continue;
                Vector3 position = e.transform.position;
                e.itsEmitterVelocity = e.itsHasLastPosition ? (position - e.itsLastPosition) / Engine.itsDeltaTime : Vector3.zero;
                e.itsLastPosition = position;
                e.itsHasLastPosition = true;
                e.Advance(Engine.itsDeltaTime);
                WorldParticleCollider wpc = e.itsGameObject.GetComponent<WorldParticleCollider>();
                if (wpc == null)
                {
                    for (int n = 0; n < e.itsParticles.Count; n++)
                    {
                        Particle p = e.itsParticles[n];
                        p.itsLastWorld = e.ToWorld(p.itsPosition);
                        e.itsParticles[n] = p;
                    }
                    continue;
                }
                if (shapes == null)
                    shapes = Physics.Shapes();
                hits.Clear();
                e.Collide(wpc, shapes, hits);
                foreach (GameObject hit in hits)
                    if (e.IsAlive && e.itsGameObject.IsAlive)
                        Messages.Send(e.itsGameObject, "OnParticleCollision", hit);
            }
        }

        internal static void Clear()
        {
            itsRandom = new System.Random(1);
        }

        internal override void Attached()
        {
            itsEmitters.Add(this);
        }

        internal override void Detached()
        {
            itsEmitters.Remove(this);
        }

        internal override void Cloned(Func<Object, Object> remap)
        {
            itsParticles = new List<Particle>();
            itsEmissionDue = 0;
            itsHasLastPosition = false;
            itsEmitterVelocity = Vector3.zero;
            itsHadParticles = false;
        }
    }

    public class ParticleAnimator : Component
    {
        private static readonly List<ParticleAnimator> itsAnimators = new List<ParticleAnimator>();

        /// <summary>
        /// Only autodestruct is kept. Unity's ParticleAnimator also applies force, damping and size
        /// growth, so here the particles move by their velocity alone.
        /// </summary>
        public bool autodestruct;

        // The object goes once its emitter has had particles and has none left.
        internal static void FrameStep()
        {
            foreach (ParticleAnimator a in itsAnimators.ToArray())
            {
                if (!a.autodestruct || !a.IsAlive || !a.itsGameObject.activeInHierarchy)
                    continue;
                ParticleEmitter e = a.itsGameObject.GetComponent<ParticleEmitter>();
                if (e != null && e.itsHadParticles && e.particleCount == 0)
                    Destroy(a.itsGameObject);
            }
        }

        internal override void Attached()
        {
            itsAnimators.Add(this);
        }

        internal override void Detached()
        {
            itsAnimators.Remove(this);
        }
    }

    // Marks an emitter whose particles collide with the world's colliders.
    public class WorldParticleCollider : Component
    {
        public int collidesWith = -1;
        public bool sendCollisionMessage;
        public float bounceFactor = 0.5f;
        public float collisionEnergyLoss;
        public float minKillVelocity;
    }
}
