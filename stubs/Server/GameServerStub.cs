// Stands in for the game's servers on this machine: auth over HTTP (AuthServer) and the game over TCP (GameTcpServer).
using System;
using System.IO;
using LitJson;
using UnityEngine;

public class GameServerStub
{
    public AuthServer auth;
    public GameTcpServer game;

    public static GameServerStub start(int pHttpPort = 8087, int pTcpPort = 8088)
    {
        JsonData tData = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "serverData.json")));
        GameServerStub tStub = new GameServerStub();
        tStub.auth = new AuthServer(tData, pHttpPort, pTcpPort);
        tStub.auth.start();
        tStub.game = new GameTcpServer(tData, pTcpPort);
        tStub.game.start();
        Engine.hosts["auth.example"] = "127.0.0.1:" + pHttpPort;
        return tStub;
    }

    public void stop()
    {
        auth.stop();
        game.stop();
    }
}
