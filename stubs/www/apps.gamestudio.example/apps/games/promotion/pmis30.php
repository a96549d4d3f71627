{"enable": 1, "picture": "banner.png", "url": "http://apps.gamestudio.example/apps/games/"}
