/*
 * Dropped bomb that follows a constant-gravity arc from the drop point, starting with the flyer's
 * velocity. It explodes once it has moved a random vertical distance away. On explosion it
 * recycles itself and, if a skill is configured, starts that skill for the neutral player at the
 * impact point.
 */
namespace BRINOLIO.Gameplay.Scene
{
    using Database;
    using UnityEngine;

    public class Bomb : SceneObject
    {
        private Vector2 velocity;
        private Database.Map.MapEnvironmentModule.FlyBomb flyBombConfig;
        private Vector2 startPosition;
        private Vector2 gravity;
        private float height;
        private float fallTime;
        private Vector2 position;

        public bool isExploded { get; private set; }

        public void InitConfig(Database.Map.MapEnvironmentModule.FlyBomb config, Vector2 startVelocity, Vector2 position)
        {
            isExploded = false;
            flyBombConfig = config;
            velocity = startVelocity;
            startPosition = position;
            gravity = new Vector2(0, config.gravity);
            // The fall distance is drawn from the same range the flyer uses for its altitude, so
            // the bomb usually lands near, but not exactly at, the ground line.
            height = Random.Range(config.minDropBombHeight, config.maxDropBombHeight);
            fallTime = 0;
            this.position = startPosition;

        }

        public void AdvanceTick(float deltaTime)
        {
            UpdateFly(deltaTime);
        }

        private void UpdateFly(float deltaTime)
        {
            fallTime += deltaTime;
            // Closed-form projectile motion: with zero start velocity, gravity -10 and height 5,
            // the drop 5·t² reaches 5 at t = 1 second.
            position = startPosition + velocity * fallTime + gravity * fallTime * fallTime / 2;
            transform.position = new Vector3(position.x, position.y, position.y);
            // The absolute difference also counts upward travel, so a bomb thrown upward can
            // explode too.
            var currentHeight = Mathf.Abs(position.y - startPosition.y);
            if (currentHeight < height)
            {
                return;
            }
            
            Explode();
        }

        private void Explode()
        {
            Recycle();
            // isExploded is what lets the owning flyer remove this bomb from its list.
            isExploded = true;
            if (flyBombConfig.explosionSkill == null)
            {
                return;
            }
            var neutral = Battle.current.players.neutral;
            Battle.current.skills.StartSkillForPlayer(neutral, position, flyBombConfig.explosionSkill);
        }
    }
}
