/*
 * Tests that run the game's scripts frame by frame and send Unity messages by hand to check the
 * heroes' powers, fireball damage, enemy AI, car explosions, level completion and the level car's
 * siren. Small helpers build the fixtures: a button press followed by a trigger, a spawned
 * fireball, a direct collision, and a bare enemy built from components. Tests set static
 * GameConstants values such as activeCharacter and activeCar before acting, and read counters such
 * as carDestructionCount and enemyDeadCount afterwards.
 */
using System.Linq;
using DigitalRuby.PyroParticles;
using Invector;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Jobs 6 to 10: the heroes' powers, fire hits, the enemies' AI, and cars.</summary>
public class PowerTests : GameTest
{
    /// <summary>
    /// The exact-type test leaves out every subclass of FireBaseScript, so only plain instances
    /// count as spawned powers.
    /// </summary>
    static FireBaseScript[] Powers() => Object.FindObjectsOfType<FireBaseScript>().Where(f => f.GetType() == typeof(FireBaseScript)).ToArray();

    /// <summary>
    /// Presses the virtual A button, runs frames, then sends the player the OnTriggerStay message a
    /// physics trigger would send for the other object's collider.
    /// </summary>
    static void PressNear(GamePlayManager gpm, GameObject other)
    {
        CrossPlatformInputManager.SetButtonDown("A");
        Engine.RunFrame();
        // The frame that saw the press ran its physics step first: the trigger's turn is the next step.
        Engine.RunFrame();
        gpm.player.SendMessage("OnTriggerStay", Collider(other));
    }

    static FireCollisionForwardScript Fireball(GamePlayManager gpm)
    {
        // The fireball prefab is placed at Vector3.up with no rotation, and one frame runs so its
        // start-up has happened before the child collision forwarder is fetched.
        var fireball = Object.Instantiate(gpm.haduKin, Vector3.up, Quaternion.identity);
        Engine.RunFrame();
        return fireball.GetComponentInChildren<FireCollisionForwardScript>();
    }

    /// <summary>
    /// The collision is delivered straight to the forwarder's object, bypassing physics, so the hit
    /// happens in the same frame.
    /// </summary>
    static void Hit(FireCollisionForwardScript fire, GameObject target) => fire.gameObject.SendMessage("OnCollisionEnter", new Collision(target));

    static GameObject InvectorEnemy()
    {
        // A bare enemy with 100 health, tagged "Enemy", plus an Animator, a Collider and a child
        // "Body" whose SkinnedMeshRenderer material the fire tests read for tinting.
        var enemy = Screens.Make("InvectorEnemy", tag: "Enemy");
        enemy.AddComponent<v_AIController>().currentHealth = 100;
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Collider>();
        Screens.Make("Body", enemy).AddComponent<SkinnedMeshRenderer>();
        return enemy;
    }

    [Fact]
    public void Hero_one_throws_flames_and_one_fireball_per_wind_up()
    {
        var gpm = Play(1);
        var animator = gpm.player.GetComponent<Animator>();
        gpm.toggleFlameThrower(true);
        Assert.True(animator.GetBool("throw"));
        // The flames switch on after the wind-up, somewhere between 0.4 and 0.6 after the toggle,
        // and switch off with their sound as soon as they are toggled off.
        Run(0.4f);
        Assert.False(gpm.flameThrowFire.activeSelf);
        Run(0.2f);
        Assert.True(gpm.flameThrowFire.activeSelf);
        Assert.True(gpm.flameThrowFire.GetComponent<AudioSource>().isPlaying);
        gpm.toggleFlameThrower(false);
        Assert.False(gpm.flameThrowFire.activeSelf);
        Assert.False(gpm.flameThrowFire.GetComponent<AudioSource>().isPlaying);

        gpm.toggleHadukin(true);
        Assert.True(animator.GetBool("hadu"));
        // A second toggle during the wind-up must not add a fireball: exactly one appears between
        // 0.6 and 0.8, at haduKinPOS.
        gpm.toggleHadukin(true);
        Run(0.6f);
        Assert.Empty(Object.FindObjectsOfType<FireProjectileScript>());
        Run(0.2f);
        var fireball = Assert.Single(Object.FindObjectsOfType<FireProjectileScript>());
        Assert.Equal(gpm.haduKinPOS.transform.position, fireball.transform.position);
    }

    [Fact]
    public void Heroes_two_and_three_have_no_fireball()
    {
        var gpm = Play(1, hero: 2);
        gpm.toggleHadukin(true);
        // Switching activeCharacter between the two calls checks heroes 2 and 3 in one run;
        // neither sets "hadu" nor spawns a projectile.
        GameConstants.activeCharacter = 3;
        gpm.toggleHadukin(true);
        Run(1);
        Assert.False(gpm.player.GetComponent<Animator>().GetBool("hadu"));
        Assert.Empty(Object.FindObjectsOfType<FireProjectileScript>());
    }

    [Fact]
    public void Button_A_by_an_enemy_spawns_the_power_on_it_once_until_the_power_ends()
    {
        var gpm = Play(4);
        var animator = gpm.player.GetComponent<Animator>();
        var enemy = InvectorEnemy();
        // A press near a car, then an enemy trigger with no new press, must spawn nothing, so the
        // power needs both the press and the enemy trigger together.
        PressNear(gpm, Cars()[0].gameObject);
        Engine.RunFrame();
        gpm.player.SendMessage("OnTriggerStay", Collider(enemy));
        Assert.Empty(Powers());
        PressNear(gpm, enemy);
        Assert.Equal(enemy.transform.position, Assert.Single(Powers()).transform.position);
        Assert.True(animator.GetBool("hadu"));
        // Pressing again while the power is alive adds no second power; the "hadu" flag clears
        // between 0.6 and 0.7.
        PressNear(gpm, enemy);
        Assert.Single(Powers());
        Run(0.6f);
        Assert.True(animator.GetBool("hadu"));
        Run(0.1f);
        Assert.False(animator.GetBool("hadu"));
        // The "Enemy3" tag still counts as an enemy, and with the flag cleared a second power
        // spawns, giving two.
        enemy.tag = "Enemy3";
        PressNear(gpm, enemy);
        Assert.Equal(2, Powers().Length);
    }

    [Fact]
    public void Heroes_two_and_three_wait_for_the_cooldown_bar_to_refill()
    {
        var gpm = Play(1, hero: 3);
        // Each tuple pairs a button with an enemy kind: meteorites with a level enemy under hero
        // 3, fire-from-above with a bare enemy under hero 2.
        foreach (var (button, enemy) in new[] { (gpm.meteoritesBtn, Enemies()[0].gameObject), (gpm.fireFromAboveBtn, InvectorEnemy()) })
        {
            GameConstants.activeCharacter = button == gpm.meteoritesBtn ? 3 : 2;
            PressNear(gpm, enemy);
            Assert.False(button.GetComponent<Button>().interactable);
            Assert.True(gpm.loadingBarForBtn.activeSelf);
            // The button comes back and the loading bar hides within 0.8, and isRocket is left
            // false.
            Run(0.8f);
            Assert.True(button.GetComponent<Button>().interactable);
            Assert.False(gpm.loadingBarForBtn.activeSelf);
            Assert.False(GameConstants.isRocket);
        }
    }

    [Fact]
    public void The_power_reaches_an_enemy_ahead_of_the_hero()
    {
        var gpm = Play(1);
        // The first enemy is placed 30 units along the hero's forward and the bare enemy 20 units
        // along it; each ray call should spawn a power on the enemy it finds, and the positions
        // are compared in that order.
        var ahead = gpm.player.transform.position + gpm.player.transform.forward * 30;
        Enemies()[0].transform.position = ahead;
        gpm.player.GetComponent<Player>().RayFindGameObjectWithTag();
        InvectorEnemy().transform.position = ahead - gpm.player.transform.forward * 10;
        gpm.player.GetComponent<Player>().RayFindGameObjectWithTag();
        Assert.Equal(new[] { ahead, ahead - gpm.player.transform.forward * 10 }, Powers().Select(p => p.transform.position));
    }

    [Fact]
    public void Fireball_damage_depends_on_the_hero()
    {
        var gpm = Play(1);
        var enemy = Enemies()[0];
        // Expected damage per hero: 1 takes 34, 2 takes 50, 3 takes 15, 4 takes none. Each hit
        // uses a new fireball and health read just before, so the losses don't add up in the
        // expectation.
        foreach (var (hero, damage) in new[] { (1, 34), (2, 50), (3, 15), (4, 0) })
        {
            GameConstants.activeCharacter = hero;
            var health = enemy.currentHealth;
            Hit(Fireball(gpm), enemy.gameObject);
            Assert.Equal(health - damage, enemy.currentHealth);
        }
    }

    [Fact]
    public void Fire_slows_and_tints_invector_enemies_and_restores_each_half_a_second_later()
    {
        var gpm = Play(1);
        var fire = Fireball(gpm);
        var first = InvectorEnemy();
        var second = InvectorEnemy();
        Hit(fire, first);
        // Hero 1's hit takes 34 from 100, leaving 66, and slows the animator to a quarter speed.
        Assert.Equal(66, first.GetComponent<v_AIController>().currentHealth);
        Assert.Equal(0.25f, first.GetComponent<Animator>().speed);
        Assert.Equal(Color.blue, first.GetComponentInChildren<SkinnedMeshRenderer>().material.color);
        Assert.True(first.GetComponent<Animator>().GetBool("isAttacked"));
        // First hit at 0, second at 0.2; at 0.6 the first has had 0.6 and is restored while the
        // second has had 0.4 and is still blue; at 0.8 the second has had 0.6 and is restored too.
        Run(0.2f);
        Hit(fire, second);
        Run(0.4f);
        Assert.Equal(Color.white, first.GetComponentInChildren<SkinnedMeshRenderer>().material.color);
        Assert.Equal(1, first.GetComponent<Animator>().speed);
        Assert.Equal(Color.blue, second.GetComponentInChildren<SkinnedMeshRenderer>().material.color);
        Run(0.2f);
        Assert.Equal(Color.white, second.GetComponentInChildren<SkinnedMeshRenderer>().material.color);
    }

    [Fact]
    public void Three_fireballs_explode_a_car_which_goes_five_seconds_later()
    {
        var gpm = Play(4);
        var car = Cars()[0];
        // Two hits leave the car whole; the third explodes it, counts one destruction, and the car
        // is disabled between 4.9 and 5.1 later.
        Hit(Fireball(gpm), car.gameObject);
        Hit(Fireball(gpm), car.gameObject);
        Assert.False(car.explosion.activeSelf);
        Hit(Fireball(gpm), car.gameObject);
        Assert.True(car.explosion.activeSelf);
        Assert.Equal(1, GameConstants.carDestructionCount);
        Run(4.9f);
        Assert.True(car.gameObject.activeSelf);
        Run(0.2f);
        Assert.False(car.gameObject.activeSelf);
    }

    [Fact]
    public void An_enemy_notices_chases_takes_damage_then_dies_sinks_and_goes()
    {
        var gpm = Play(1);
        var enemy = Enemies()[0];
        var animator = enemy.GetComponent<Animator>();
        // The player's collider entering the trigger sets playerDetected, and after one frame the
        // agent's destination is the player's position.
        enemy.gameObject.SendMessage("OnTriggerEnter", Collider(gpm.player));
        Assert.True(enemy.playerDetected);
        Engine.RunFrame();
        Assert.Equal(gpm.player.transform.position, enemy.GetComponent<NavMeshAgent>().destination);
        Assert.False(animator.GetBool("isClose"));
        // Moving the player one unit away sets "isClose" on the next frame.
        gpm.player.transform.position = enemy.transform.position + new Vector3(1, 0, 0);
        Engine.RunFrame();
        Assert.True(animator.GetBool("isClose"));

        // The hitbox trigger and the flame particles together take 24 from 100, leaving 76, so
        // Damage(76) brings health to exactly zero.
        enemy.gameObject.SendMessage("OnTriggerEnter", HitBox());
        enemy.gameObject.SendMessage("OnParticleCollision", gpm.flameThrowFire);
        Assert.Equal(76, enemy.currentHealth);
        enemy.Damage(76);
        Assert.True(enemy.deathSound.isPlaying);
        Assert.True(animator.GetBool("isDead"));
        Assert.Equal(1, GameConstants.enemyDeadCount);
        // After 3.1 the body sinks 2.5 units over the next second, to within 0.1, and by 6.1 it is
        // gone from the enemy list.
        Run(3.1f);
        var height = enemy.transform.position.y;
        Run(1);
        Assert.Equal(height - 2.5f, enemy.transform.position.y, 0.1f);
        Run(2);
        Assert.DoesNotContain(enemy, Enemies());
    }

    [Fact]
    public void The_sweeping_ray_notices_the_hero_ahead_and_the_arrows_face_an_enemy()
    {
        var gpm = Play(1);
        var enemy = Enemies()[0];
        // Detection starts false and becomes true within half a second of placing the player 10
        // units along +z from the enemy.
        Run(0.5f);
        Assert.False(enemy.playerDetected);
        gpm.player.transform.position = enemy.transform.position + new Vector3(0, 0, 10);
        Run(0.5f);
        Assert.True(enemy.playerDetected);
        var target = gpm.arrow[0].GetComponent<MyLookAt>().target;
        Assert.Contains(target, Enemies().Select(e => e.transform));
        Assert.All(gpm.arrow, arrow => Assert.True(Faces(arrow, target)));
    }

    [Fact]
    public void Six_hero_crashes_explode_a_car_and_three_cars_complete_level_four()
    {
        var gpm = Play(4);
        var cars = Cars();
        // On level 4 a car-on-car crash doesn't count: after five player crashes car 0 has not
        // exploded.
        cars[0].gameObject.SendMessage("OnCollisionEnter", new Collision(cars[1].gameObject));
        for (var crash = 1; crash <= 5; crash++)
        {
            cars[0].gameObject.SendMessage("OnCollisionEnter", new Collision(gpm.player));
        }

        Assert.False(cars[0].explosion.activeSelf);
        foreach (var car in cars)
        {
            // Car 0 starts at its sixth crash and each other car gets all six, so every car
            // reaches exactly six player crashes.
            for (var crash = car == cars[0] ? 6 : 1; crash <= 6; crash++)
            {
                car.gameObject.SendMessage("OnCollisionEnter", new Collision(gpm.player));
            }
        }

        Assert.True(cars.All(c => c.explosion.activeSelf));
        Assert.Equal(3, GameConstants.carDestructionCount);
        // The complete panel shows within 1.1, and by 5.1 after the explosions car 0 is disabled.
        Run(1.1f);
        Assert.True(gpm.levelCompletePanel.activeSelf);
        Run(4);
        Assert.False(cars[0].gameObject.activeSelf);
    }

    [Fact]
    public void Level_seven_counts_car_on_car_crashes()
    {
        // On level 7 six crashes between two cars are enough to explode one and count it.
        Play(7);
        var cars = Cars();
        for (var crash = 1; crash <= 6; crash++)
        {
            cars[0].gameObject.SendMessage("OnCollisionEnter", new Collision(cars[1].gameObject));
        }

        Assert.True(cars[0].explosion.activeSelf);
        Assert.Equal(1, GameConstants.carDestructionCount);
    }

    [Fact]
    public void Level_five_ends_at_the_destination_the_arrows_point_at()
    {
        // After one frame every arrow targets the "ways"-tagged object; after another they face
        // it; the player entering it shows the complete panel within 1.1.
        var gpm = Play(5);
        Engine.RunFrame();
        var destination = GameObject.FindGameObjectWithTag("ways");
        Assert.All(gpm.arrow, arrow => Assert.Same(destination.transform, arrow.GetComponent<MyLookAt>().target));
        Engine.RunFrame();
        Assert.All(gpm.arrow, arrow => Assert.True(Faces(arrow, destination.transform)));
        destination.SendMessage("OnTriggerEnter", Collider(gpm.player));
        Run(1.1f);
        Assert.True(gpm.levelCompletePanel.activeSelf);
    }

    [Fact]
    public void The_level_car_shows_the_chosen_car_and_its_siren_cycles_every_tenth_of_a_second()
    {
        // activeCar is set before Play so that the level car shows the small body and hides the
        // large one.
        GameConstants.activeCar = 2;
        var gpm = Play(1);
        var vehicle = gpm.lm.levelCar[0];
        var lights = vehicle.GetComponent<SirenScript>().siren;
        // Each of 22 frames is sampled as a string of one 0 or 1 per siren light.
        var patterns = Enumerable.Range(0, 22).Select(frame =>
        {
            Engine.RunFrame();
            return string.Concat(lights.Select(l => l.activeSelf ? 1 : 0));
        }).ToList();
        Assert.True(vehicle.GetComponent<SelectVehicle>().smallCar.activeSelf);
        Assert.False(vehicle.GetComponent<SelectVehicle>().largeCar.activeSelf);
        // Dropping each pattern equal to the one before it leaves the cycle 1000, 1100, 0010,
        // 0011, then back to 1000.
        Assert.Equal(new[] { "1000", "1100", "0010", "0011", "1000" }, patterns.Where((p, i) => i == 0 || p != patterns[i - 1]));
        // The 1100 step holds for 4 to 6 frames; the range allows for where the switches fall
        // between frames.
        Assert.InRange(patterns.Count(p => p == "1100"), 4, 6);
    }
}
