/*
 * Plays the game through Anfitrion's typed commands and checks the line each command returns, the
 * printed sounds and the scripts' static fields. Jugar starts each round from the menu, Mirar aims
 * the camera at a point, Acertar shoots the newest cube and Perder lets a round run out after one
 * hit. Console output goes to a StringWriter, so the sounds that PlayClipAtPoint prints can be
 * checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using UnityEngine;
using Xunit;
using static Anfitrion;

// One class, so one collection: the scripts and the stand-in hold static state.
public class Jugadas {
	StringWriter sonidos = new();

	/// <summary>
	/// xUnit builds a new instance for each test, so each test starts with an empty writer.
	/// </summary>
	public Jugadas() => Console.SetOut(sonidos);

	static string Jugar(string espera) {
		// Puntos is static, so it is zeroed before each round.
		Puntuacion.Puntos = 0;
		Cargar("Menu");
		Ejecutar("pulsa jugar");
		return Ejecutar("espera " + espera);
	}

	/// <summary>
	/// Skips the 13 characters of "Temporizador=".
	/// </summary>
	static float Temporizador(string linea) => float.Parse(linea.Split(' ').First(p => p.StartsWith("Temporizador=")).Substring(13));
	/// <summary>
	/// Picks the newest copy, since the template cube is not in Motor.objetos.
	/// </summary>
	static GameObject Cubo() => Motor.objetos.Last(o => o.name == "Cubo");
	/// <summary>
	/// Yaw and pitch are taken from the camera at (0, 2.5, 0): a cube at (0, 2.5, 4) gives mira 0
	/// 0.
	/// </summary>
	static void Mirar(Vector3 c) => Ejecutar($"mira {Math.Atan2(c.X, c.Z) * 180 / Math.PI} {Math.Asin((2.5 - c.Y) / (c - 2.5f * Vector3.UnitY).Length()) * 180 / Math.PI}");

	// Shoots the newest cube, and waits until it is gone and one frame more.
	static string Acertar() {
		var cubo = Cubo();
		Mirar(cubo.transform.position);
		Ejecutar("dispara");
		// Bounded at 50 frames, which is one second.
		for (int i = 0; i < 50 && Motor.objetos.Contains(cubo); i++)
			Ejecutar("espera 0.02");
		return Ejecutar("espera 0.02");
	}

	static string Perder() {
		Jugar("4.1");
		Acertar();
		return Ejecutar("espera 10");
	}

	[Fact]
	public void LaAperturaCuentaCuatroSegundosYSaleUnCubo() {
		Jugar("0");
		foreach (var s in "3210")
			Assert.EndsWith(" Inicio CuentaAtras=" + s, Ejecutar("espera 1"));
		var linea = Ejecutar("espera 0.1");
		var c = Cubo().transform.position;
		var marcador = c.Z == 4 ? 1 : c.X == 4 ? 2 : c.Z == -4 ? 3 : 4;
		Assert.Matches($"Control Marker{marcador} HUD ScoreText=0 Temporizador=\\S+ Cubo=\\([^)]*\\)$", linea);
		Assert.InRange(Temporizador(linea), 9.9, 10);
		Assert.Equal(1, Cubo().transform.rotation.Length(), 3);
		var sitios = new HashSet<Vector3>();
		// Removing the cube and zeroing Timer each frame forces a new spawn, sampling 999 spawn
		// places.
		for (int i = 0; i < 999; i++) {
			sitios.Add(Cubo().transform.position);
			Motor.objetos.Remove(Cubo());
			SpawnCubos.Timer = 0;
			Ejecutar("espera 0.02");
		}
		Assert.Equal(36, sitios.Count);
	}

	[Fact]
	public void LaBalaSaleHaciaDondeMiraYSeVa() {
		Jugar("0");
		Ejecutar("mira 90 -45");
		Ejecutar("dispara");
		Assert.Equal("sonido disparo", sonidos.ToString().Trim());
		// 0.1 s later the bullet is about 0.7 along +x and 0.7 above the camera, rising at 45
		// degrees.
		Assert.EndsWith(" Bala=(0.7, 3.2, 0.0)", Ejecutar("espera 0.1"));
		Assert.DoesNotContain("Bala", Ejecutar("espera 1"));
	}

	[Fact]
	public void UnAciertoPuntuaYAcortaLaCuentaYUnFalloNo() {
		Jugar("4.1");
		var c = Cubo().transform.position;
		// Aims opposite the cube at eye height, so the shot misses.
		Mirar(new(-c.X, 2.5f, -c.Z));
		Ejecutar("dispara");
		Assert.Contains(" ScoreText=0 ", Ejecutar("espera 1"));
		var linea = Acertar();
		Assert.Contains("sonido explosion", sonidos.ToString());
		Assert.Matches(@" ScoreText=10 Temporizador=\S+ Cubo=\([^)]*\)$", linea);
		Assert.Equal(9.9, Temporizador(linea), 3);
	}

	[Fact]
	public void ElCuboQueQuedaAcabaLaPartida() {
		var linea = Perder();
		Assert.Contains(" ScoreText=0 ", linea);
		Assert.Contains(" Gameover Puntos=10 ", linea);
		// Nothing shown changes in 250 more frames.
		Assert.Equal(linea, Ejecutar("espera 5"));
	}

	[Fact]
	public void ContinuarReanudaElTiempo() {
		Perder();
		var antes = Temporizador(Ejecutar("pulsa continuar"));
		var linea = Ejecutar("espera 1");
		Assert.DoesNotContain("Gameover", linea);
		Assert.Equal(1, antes - Temporizador(linea), 0.01);
	}

	[Fact]
	public void DelGameoverAlMenuYOtraVezLaApertura() {
		Perder();
		Assert.Equal("Menu jugar salir", Ejecutar("pulsa menu"));
		Ejecutar("pulsa jugar");
		Assert.EndsWith(" Inicio CuentaAtras=3", Ejecutar("espera 1"));
	}

	[Fact]
	public void PasadosLos200LosCubosSeMuevenYRebotan() {
		Jugar("4.1");
		for (int i = 0; i < 21; i++)
			Acertar();
		var cubo = Cubo().transform;
		// A cube on a z = ±4 marker moves along x, otherwise along z; 75 samples taken 0.1 s apart
		// cover 7.5 s.
		var enZ = Math.Abs(cubo.position.Z) == 4;
		var recorrido = Enumerable.Range(0, 75).Select(i => {
			Ejecutar("espera 0.1");
			return enZ ? cubo.position.X : cubo.position.Z;
		}).ToList();
		Assert.Equal(0.2, Math.Abs(recorrido[1] - recorrido[0]), 3);
		Assert.InRange(recorrido.Max(Math.Abs), 4.4, 4.6);
	}

	[Fact]
	public void SalirAcaba() {
		Cargar("Menu");
		Ejecutar("pulsa salir");
		Assert.True(Application.cerrado);
	}

	[Fact]
	public void LaCuentaDejaDeAcortarseEnDos() {
		SpawnCubos.tiempo = 10;
		for (int i = 0; i < 100; i++)
			Puntuacion.Puntuar();
		Assert.InRange(SpawnCubos.tiempo, 1.9f, 2);
	}
}
